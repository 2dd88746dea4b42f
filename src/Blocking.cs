using System.Linq;
using UnityEngine;

/// <summary>
/// A stage of a level (scene content): its settings, the vantage and fire points and the spawners
/// under it, and the AI director it makes when the level activates it.
/// </summary>
public class Blocking : MonoBehaviour, IBlocking
{
	public BlockingParameters Parameters = new BlockingParameters();

	public AIHivemind Hivemind
	{
		get; private set;
	}

	public BlockingSpawnersController Spawners
	{
		get { return GetComponentInChildren<BlockingSpawnersController>(); }
	}

	/// <summary>
	/// The blocking becomes the level's current one, with its director running.
	/// </summary>
	public void Activate()
	{
		Hivemind = gameObject.AddComponent<AIHivemind>();
		Hivemind.Init(GetPointsController(), Spawners, Parameters.HivemindID, Parameters.CanThrowGrenade);
		LevelRoot.CurrentBlocking = this;
		GameMessenger.Send(GameMessenger.Messages.CurrentBlockingStarted);
	}

	public string GetDebugName()
	{
		return name;
	}

	public BlockingParameters GetParameters()
	{
		return Parameters;
	}

	public BlockingPointsController GetPointsController()
	{
		return GetComponentInChildren<BlockingPointsController>();
	}

	/// <summary>
	/// The unit is the last living enemy of the blocking.
	/// </summary>
	public bool WillWinBlocking(AIBehaviour unit)
	{
		BlockingSpawnersController spawners = Spawners;
		return spawners.HumanSpawners.Cast<AISpawnObject>().Concat(spawners.TankSpawners.Cast<AISpawnObject>())
			.SelectMany(s => s.AliveEnemies).Where(u => !u.Ally).All(u => u == unit);
	}
}
