using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where AI units of its blocking spawn; it keeps those alive until they die.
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
}
