using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A blocking's spawners of soldiers and tanks, where their living enemies are, and the fire points
/// the blocking adds as it goes on.
/// </summary>
public class BlockingSpawnersController : MonoBehaviour
{
	public List<AIHumanSpawner> HumanSpawners = new List<AIHumanSpawner>();
	public List<AITankSpawner> TankSpawners = new List<AITankSpawner>();

	public bool ContainsTank
	{
		get { return TankSpawners.Count > 0; }
	}

	/// <summary>
	/// Where the living enemy nearest the player stands, of those the spawners hold that pass the
	/// filter; zero with none.
	/// </summary>
	private static Vector3 NearestEnemyPosition(IEnumerable<AISpawnObject> spawners, System.Func<AIBehaviour, bool> filter)
	{
		AIBehaviour nearest = spawners.SelectMany(s => s.AliveEnemies).Where(u => !u.Ally && filter(u))
			.OrderBy(u => (u.transform.position - PlayerRoot.Position).sqrMagnitude).FirstOrDefault();
		return nearest != null ? nearest.transform.position : Vector3.zero;
	}

	public Vector3 GetNearestEnemyHumanPosition()
	{
		return NearestEnemyPosition(HumanSpawners.Cast<AISpawnObject>(), u => true);
	}

	public Vector3 GetNearestEnemyTankPosition()
	{
		return NearestEnemyPosition(TankSpawners.Cast<AISpawnObject>(), u => true);
	}

	public Vector3 GetEnemyHumanNonTargetPosition()
	{
		return NearestEnemyPosition(HumanSpawners.Cast<AISpawnObject>(), u => !u.IsSpecialTarget());
	}

	/// <summary>
	/// The soldiers' spawner nearest the place, where a fleeing soldier runs.
	/// </summary>
	public AIHumanSpawner RetrieveEscapeSpawn(Vector3 position)
	{
		return HumanSpawners.OrderBy(s => (s.transform.position - position).sqrMagnitude).FirstOrDefault();
	}

	/// <summary>
	/// A fire point added to the blocking can be reached from every soldiers' spawner.
	/// </summary>
	public void AddFirepointBlocking(AIHumanFirePoint_Base firePoint)
	{
		foreach (AIHumanSpawner spawner in HumanSpawners)
		{
			spawner.ReachableFirepoints.Add(new AIHumanDummyPath { dummy = firePoint });
		}
	}

	public void RemoveFirepointBlocking(AIHumanFirePoint_Base firePoint)
	{
		foreach (AIHumanSpawner spawner in HumanSpawners)
		{
			spawner.ReachableFirepoints.RemoveAll(path => path.dummy == firePoint);
		}
	}
}
