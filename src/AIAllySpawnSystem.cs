using System.Collections.Generic;

/// <summary>
/// Spawns the player's allied soldiers in a mission.
/// </summary>
public class AIAllySpawnSystem : AISpawnObject
{
	private static AIAllySpawnSystem _instance;

	public static List<AIBehaviour> AlliesHuman
	{
		get { return _instance != null ? _instance.AliveEnemies : null; }
	}

	protected override void Awake()
	{
		base.Awake();
		_instance = this;
	}
}
