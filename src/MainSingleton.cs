/// <summary>
/// The game's boot object: it lives across scene loads and holds the game-wide state.
/// </summary>
public class MainSingleton : SingletonSpawningMonoBehaviour<MainSingleton>
{
	/// <summary>
	/// Opens the save before anything reads it, then loads the game config.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);

		StorageManagerCached.Reset();
		PlayerHelper.LoadConfig();
	}
}
