/*
 * Builds the map scene and switches between its views. Awake registers a static instance and
 * starts a coroutine that makes the brief view, finds the map and store views, and creates five UI
 * screens by opening and closing each one, reporting loading steps as it goes. It then announces
 * that the level root is ready and opens the last remembered view. The current and last views are
 * static, so they carry over between scene loads, and SetViewToGoOnStart picks the view that will
 * open after the next setup. GoToView uses the instance and its views, so it needs setup to have
 * finished.
 */
using System.Collections;
using UnityEngine;

public class MapFlowScript : InitializationMonoBehaviour
{
    /// <summary>
    /// Many members share one screen; GetViewByType sends every store-related member to the store
    /// view.
    /// </summary>
    public enum TypeView
    {
        Map,
        Brief,
        Store,
        UpgradeCurrentWeaponFromBrief,
        UpgradeCurrentWeaponFromMap,
        Items,
        Weapons,
        RiflesFromBrief,
        RiflesFromMap,
        MachunegunsFromBrief,
        MachunegunsFromMap,
        BazookasFromBrief,
        BazookasFromMap,
        SpecopsFromBrief,
        SpecopsFromMap,
        PacksFromBrief,
        PacksFromMap
    }

    private BriefView _brief;

    private MapView _map;

    private StoreView _store;

    private bool _showLoading = true;

    /// <summary>
    /// Both views start as Store; _lastView is the view opened when setup ends.
    /// </summary>
    private static MapFlowScript.TypeView _currentView = MapFlowScript.TypeView.Store;

    private static MapFlowScript.TypeView _lastView = MapFlowScript.TypeView.Store;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; GoToView dereferences it without a check.
    /// </summary>
    private static MapFlowScript _instance;

    private BaseView GetViewByType(MapFlowScript.TypeView type)
    {
        if (type == MapFlowScript.TypeView.Map)
        {
            return this._map;
        }
        if (type == MapFlowScript.TypeView.Brief)
        {
            return this._brief;
        }
        // The ">= RiflesFromBrief" test covers every member from there to the end, so any member
        // added after PacksFromMap also maps to the store.
        if (type == MapFlowScript.TypeView.Store || type == MapFlowScript.TypeView.UpgradeCurrentWeaponFromBrief || type == MapFlowScript.TypeView.UpgradeCurrentWeaponFromMap || type == MapFlowScript.TypeView.Items || type == MapFlowScript.TypeView.Weapons || type >= MapFlowScript.TypeView.RiflesFromBrief)
        {
            return this._store;
        }
        return null;
    }

    protected override void Awake()
    {
        base.Awake();
        MapFlowScript._instance = this;
        // Must equal the number of loading steps counted through the initialization coroutine:
        // two, and one for each of the five screens made.
        this._initializationStepsCount = 7;
        base.StartCoroutine(this.InitializationCoroutine());
    }

    public IEnumerator InitializationCoroutine()
    {
        AnnoyingPopupsHelper.CVADlgState = AnnoyingPopupsHelper.CVADialogState.UNKNOWN;
        base.gameObject.AddComponent<MapComponents>();
        if (this._showLoading)
        {
            // Loading reads progress through this delegate, counting the steps taken against
            // _initializationStepsCount.
            Loading.GetInitializationProgressDelegate = this.GetInitializationProgress;
            yield return base.StartCoroutine(this.WaitForDelay());
        }
        // Reset before the views exist, so the final GoToView treats Store as the view it is
        // leaving.
        MapFlowScript._currentView = MapFlowScript.TypeView.Store;
        GameObject brief = new GameObject("BriefView");
        brief.transform.parent = base.transform;
        this._brief = brief.AddComponent<BriefView>();
        this._map = (base.GetComponentInChildren(typeof(MapView)) as MapView);
        this._store = (base.GetComponentInChildren(typeof(StoreView)) as StoreView);
        // The listener is turned on only when no PlayerRoot exists; OnDestroy turns it off again.
        base.GetComponent<AudioListener>().enabled = !SingletonMonoBehaviour<PlayerRoot>.Exists;
        if (this._showLoading)
        {
            yield return base.StartCoroutine(this.WaitForDelay());
        }
        // Opening and closing makes the screen once during loading. A screen that already exists
        // is skipped, and so is its loading step.
        if (!MainSingleton.NUI.elementManager.ElementCreated(typeof(MissionsScreen)))
        {
            MissionsScreen missionsScreen = MissionsScreen.Open();
            missionsScreen.Close();
            if (this._showLoading)
            {
                yield return base.StartCoroutine(this.WaitForDelay());
            }
        }
        if (!MainSingleton.NUI.elementManager.ElementCreated(typeof(ShopScreen)))
        {
            ShopScreen shopScreen = ShopScreen.Open();
            shopScreen.Close();
            if (this._showLoading)
            {
                yield return base.StartCoroutine(this.WaitForDelay());
            }
        }
        if (!MainSingleton.NUI.elementManager.ElementCreated(typeof(HomeScreen)))
        {
            HomeScreen homeScreen = HomeScreen.Open();
            homeScreen.Close();
            if (this._showLoading)
            {
                yield return base.StartCoroutine(this.WaitForDelay());
            }
        }
        if (!MainSingleton.NUI.elementManager.ElementCreated(typeof(UpgradeScreen)))
        {
            UpgradeScreen upgradeScreen = UpgradeScreen.Open();
            upgradeScreen.Close();
            if (this._showLoading)
            {
                yield return base.StartCoroutine(this.WaitForDelay());
            }
        }
        if (!MainSingleton.NUI.elementManager.ElementCreated(typeof(HeroicPopup)))
        {
            HeroicPopup heroicPopup = HeroicPopup.Open();
            heroicPopup.Close();
            if (this._showLoading)
            {
                yield return base.StartCoroutine(this.WaitForDelay());
            }
        }
        GameMessenger.Send(GameMessenger.Messages.Init_LevelRootReady);
        // Opens _lastView, which is Store unless SetViewToGoOnStart or an earlier switch changed
        // it.
        MapFlowScript.GoToView(_lastView);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MapFlowScript._instance = null;
        base.GetComponent<AudioListener>().enabled = false;
    }

    public static void GoToViewWithoutOpen(MapFlowScript.TypeView toType)
    {
        // Moving to the view already shown disables nothing and leaves _lastView unchanged.
        if (MapFlowScript._instance && MapFlowScript._currentView != toType)
        {
            MapFlowScript._lastView = MapFlowScript._currentView;
            MapFlowScript._instance.GetViewByType(MapFlowScript._currentView).EnableView(false, MapFlowScript._currentView, null);
        }
        // Leaving the brief always goes back to the map. For example, going from Store to Brief
        // first records Store, then replaces it with Map.
        if (toType == MapFlowScript.TypeView.Brief && MapFlowScript._lastView != MapFlowScript.TypeView.Map)
        {
            MapFlowScript._lastView = MapFlowScript.TypeView.Map;
        }
        MapFlowScript._currentView = toType;
    }

    public static void GoToView(MapFlowScript.TypeView toType)
    {
        MapFlowScript.GoToView(toType, null);
    }

    public static void GoToView(MapFlowScript.TypeView toType, object param)
    {
        MapFlowScript.GoToViewWithoutOpen(toType);
        // GoToViewWithoutOpen has already disabled the old view, so only the target is enabled
        // here, with its optional parameter.
        MapFlowScript._instance.GetViewByType(toType).EnableView(true, toType, param);
    }

    public static void SetViewToGoOnStart(MapFlowScript.TypeView type)
    {
        MapFlowScript._lastView = type;
    }

    public static bool IsView(MapFlowScript.TypeView type)
    {
        // Compares against the static current view, so it keeps working after the map instance is
        // destroyed.
        return MapFlowScript._currentView == type;
    }
}
