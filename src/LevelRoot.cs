/// <summary>
/// The root of a mission scene. Gameplay starts once the level has started.
/// </summary>
public class LevelRoot : SingletonMonoBehaviour<LevelRoot>
{
	private bool _isGameplayStarted;

	public static bool IsGameplayStarted
	{
		get { return Exists && Instance._isGameplayStarted; }
	}

	private void Start()
	{
		_isGameplayStarted = true;
	}
}
