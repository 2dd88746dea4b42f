using UnityEngine;

/// <summary>
/// The game's boot object: it lives across scene loads and holds the game-wide state.
/// </summary>
public class MainSingleton : SingletonSpawningMonoBehaviour<MainSingleton>
{
	public const string NUI_PREFAB = "NUI";

	private NUI _nui;

	/// <summary>
	/// The UI root.
	/// </summary>
	public static NUI NUI
	{
		get { return Instance._nui; }
	}

	/// <summary>
	/// Opens the save before anything reads it, then loads the game config and makes the UI root.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);

		StorageManagerCached.Reset();
		PlayerHelper.LoadConfig();

		_nui = ((GameObject)Instantiate(Resources.Load(NUI_PREFAB))).GetComponent<NUI>();
		_nui.name = NUI_PREFAB;
		DontDestroyOnLoad(_nui.gameObject);
	}
}
