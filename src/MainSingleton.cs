using UnityEngine;

/// <summary>
/// The game's boot object: it lives across scene loads and holds the game-wide state.
/// </summary>
public class MainSingleton : SingletonSpawningMonoBehaviour<MainSingleton>
{
	public const string NUI_PREFAB = "NUI";

	private NUI _nui;
	private ShopData _shopData;
	private LevelProgression _levelProgression;
	private PlayerData _playerData;
	private SoundManager _soundManager;
	private EnergyManager _energyManager;
	private readonly ProjectileFactory _projectileFactory = new ProjectileFactory();

	/// <summary>
	/// The UI root.
	/// </summary>
	public static NUI NUI
	{
		get { return Instance._nui; }
	}

	public static ShopData ShopData
	{
		get { return Instance._shopData; }
	}

	public static LevelProgression LevelProgression
	{
		get { return Instance._levelProgression; }
	}

	/// <summary>
	/// The player's profile.
	/// </summary>
	public static PlayerData PlayerData
	{
		get { return Instance._playerData; }
	}

	public static SoundManager SoundManager
	{
		get { return Instance._soundManager; }
	}

	public static EnergyManager EnergyManager
	{
		get { return Instance._energyManager; }
	}

	/// <summary>
	/// The projectiles' pools.
	/// </summary>
	public static ProjectileFactory ProjectileFactory
	{
		get { return Instance._projectileFactory; }
	}

	public static bool IsTutorialCompleted
	{
		get { return TutorialRoot.IsMainCompleted(); }
	}

	/// <summary>
	/// The tutorial while it runs, else null.
	/// </summary>
	public static TutorialRoot TutorialRoot
	{
		get { return FindObjectOfType<TutorialRoot>(); }
	}

	/// <summary>
	/// Opens the save before anything reads it, loads the game config, makes the UI root, then loads
	/// the shop, the campaign progress and the profile, which read the config and the shop.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);

		_soundManager = gameObject.AddComponent<SoundManager>();
		StorageManagerCached.Reset();
		PlayerHelper.LoadConfig();

		_nui = ((GameObject)Instantiate(Resources.Load(NUI_PREFAB))).GetComponent<NUI>();
		_nui.name = NUI_PREFAB;
		DontDestroyOnLoad(_nui.gameObject);

		_shopData = new ShopData();
		_shopData.TimeOffersManager.Init();
		_levelProgression = new LevelProgression();
		_playerData = new PlayerData();
		_energyManager = new EnergyManager();
	}

	private void Update()
	{
		_energyManager.Update();
	}
}
