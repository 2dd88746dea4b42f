using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the AI units by the enemy id they were spawned for: a freed unit waits, inactive, to be
/// spawned again.
/// </summary>
public static class AIFactory
{
	private static readonly Dictionary<string, List<AIBehaviour>> _free = new Dictionary<string, List<AIBehaviour>>();
	private static readonly Dictionary<AIBehaviour, string> _ids = new Dictionary<AIBehaviour, string>();

	/// <summary>
	/// Takes the unit out of play until it is spawned again.
	/// </summary>
	public static void Free(AIBehaviour unit)
	{
		string id;
		if (!_ids.TryGetValue(unit, out id))
		{
			id = unit.name;
		}
		List<AIBehaviour> free;
		if (!_free.TryGetValue(id, out free))
		{
			free = new List<AIBehaviour>();
			_free[id] = free;
		}
		if (!free.Contains(unit))
		{
			unit.gameObject.SetActive(false);
			free.Add(unit);
		}
	}

	public static AIBehaviour Spawn(string enemyId)
	{
		return Spawn(new EnemySetting { EnemyID = enemyId });
	}

	/// <summary>
	/// A unit of the setting's enemy: a freed one, else a new one from its prefab view
	/// (Resources/Enemies/ID), active, tuned from its entry in the configs: a soldier from
	/// Humans.xml, a tank or a destructible from Vehicles.xml.
	/// </summary>
	public static AIBehaviour Spawn(EnemySetting setting)
	{
		List<AIBehaviour> free;
		if (_free.TryGetValue(setting.EnemyID, out free))
		{
			free.RemoveAll(u => u == null);
			if (free.Count > 0)
			{
				AIBehaviour unit = free[0];
				free.RemoveAt(0);
				unit.gameObject.SetActive(true);
				return unit;
			}
		}
		GameObject prefab = ResourcesManager.Load<GameObject>("Resources/Enemies/" + setting.EnemyID);
		AIBehaviour spawned = ((GameObject)Object.Instantiate(prefab)).GetComponent<AIBehaviour>();
		_ids[spawned] = setting.EnemyID;
		AIConfiguration config = Singleton<AIConfiguration>.Instance;
		if (spawned is AIHumanBehaviour_Wrapper)
		{
			config.TuneAIHumanByParameters(spawned.gameObject, setting.EnemyID);
		}
		else if (spawned is AITankBehaviour_Wrapper)
		{
			config.TuneVehicleByParameters(spawned.gameObject, setting.EnemyID);
		}
		else
		{
			config.TuneDestructionByParameters(spawned.gameObject, setting.EnemyID);
		}
		return spawned;
	}
}
