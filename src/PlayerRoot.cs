using UnityEngine;

/// <summary>
/// The player's root object in a mission: where the player is, where enemies aim at, and whether
/// the player is in cover.
/// </summary>
public class PlayerRoot : SingletonMonoBehaviour<PlayerRoot>
{
	/// <summary>
	/// The height of the player's chest above the root, where enemies aim.
	/// </summary>
	public float AimHeight = 1.2f;
	/// <summary>
	/// The animated camera of the level's end, started at the player.
	/// </summary>
	public GameObject WinCameraDummy;

	private bool _inCover;
	private float _lastShotTime;

	public static Vector3 Position
	{
		get { return Instance.transform.position; }
	}

	public static Transform RotationTransform
	{
		get { return Instance.transform; }
	}

	/// <summary>
	/// Set by the player's pose: sitting or standing behind the cover of the vantage point.
	/// </summary>
	public static bool IsInCover
	{
		get { return Exists && Instance._inCover; }
		set { Instance._inCover = value; }
	}

	/// <summary>
	/// Seconds since the player last started shooting (or since the level began).
	/// </summary>
	public static float InactivityTimer
	{
		get { return Time.time - Instance._lastShotTime; }
	}

	protected override void Awake()
	{
		base.Awake();
		_lastShotTime = Time.time;
		GameMessenger.Subscribe(GameMessenger.Messages.PlayerStartShooting, this);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerStartShooting, this);
	}

	private void OnPlayerStartShooting()
	{
		_lastShotTime = Time.time;
	}

	/// <summary>
	/// The hit that took the player's last health.
	/// </summary>
	public static HitDescriptor DeathReason
	{
		get; set;
	}

	public static bool IsAlive
	{
		get { return GameStatistic.GetValueInt(GameStatistic.PLAYER_HEALTH) > 0; }
	}

	public GameObject StartWinCameraDummy()
	{
		return (GameObject)Instantiate(WinCameraDummy, transform.position, transform.rotation);
	}

	public static TargetInfo PointThatEnemyWillAim()
	{
		return new TargetInfo { point = Position + Vector3.up * Instance.AimHeight };
	}
}
