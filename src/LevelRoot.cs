/// <summary>
/// The root of a mission scene: the mission it plays (the one Loading loaded) and the blocking (a
/// stage of the level, scene content that sets these as it starts) being played. Gameplay starts
/// once the level has started, and the scene then reports ready to the loading screen.
/// </summary>
public class LevelRoot : SingletonMonoBehaviour<LevelRoot>
{
	private bool _isGameplayStarted;
	private IBlocking _currentBlocking;

	public static bool IsGameplayStarted
	{
		get { return Exists && Instance._isGameplayStarted; }
	}

	public static IBlocking CurrentBlocking
	{
		get { return Exists ? Instance._currentBlocking : null; }
		set { Instance._currentBlocking = value; }
	}

	public int CurrentBlockingIndex
	{
		get; set;
	}

	public bool IsLastBlocking
	{
		get; set;
	}

	public MissionData LoadedMissionData
	{
		get { return Loading.LoadedMission; }
	}

	private void Start()
	{
		_isGameplayStarted = true;
		GameMessenger.Send(GameMessenger.Messages.Init_LevelRootReady);
	}
}
