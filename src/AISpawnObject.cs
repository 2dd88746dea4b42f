using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns AI units of its blocking where it stands and keeps those alive until they die.
/// </summary>
public class AISpawnObject : MonoBehaviour, ISpawner
{
	public List<AIBehaviour> AliveEnemies = new List<AIBehaviour>();

	public int AlreadySpawnedCount
	{
		get; private set;
	}

	protected virtual void Awake()
	{
		GameMessenger.Subscribe(GameMessenger.Messages.AIDied, this);
	}

	protected virtual void OnDestroy()
	{
		GameMessenger.Unsubscribe(GameMessenger.Messages.AIDied, this);
	}

	private void OnAIDied(AIBehaviour unit)
	{
		AliveEnemies.Remove(unit);
	}

	public AIBehaviour Spawn(IBlocking blocking, EnemySetting setting)
	{
		AIBehaviour unit = AIFactory.Spawn(setting);
		unit.transform.position = transform.position;
		unit.transform.rotation = transform.rotation;
		unit.OnSpawn(blocking, this, setting, false);
		AliveEnemies.Add(unit);
		AlreadySpawnedCount++;
		return unit;
	}
}
