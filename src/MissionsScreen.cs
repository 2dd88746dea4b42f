/*
 * Drives the map screen where the player picks a region and then a mission. The region selector
 * reports a region change through the SetRegion callback. SetRegion updates the locked and
 * download state and switches the map view. It then rebuilds the map icons in Populate and
 * restores the last class and weapon chosen for that region, or falls back to a default. An icon
 * click resolves a class and weapon to a concrete mission in SelectMission(MissionClass,
 * WeaponType), and SelectMission(MissionData) then fills the right panel and records the choice.
 * The start button runs a coroutine that opens a brief, a trial-weapon popup or the mission
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using Zenmetor.Localization;
using UnityEngine;

public sealed class MissionsScreen : BaseHomeScreen, IEnergyHolder
{
    private RegionSelector _regionSelector = new RegionSelector();

    // Right
    private UILabel _missionInfoLabel;
    private UILabel _missionTitleLabel;
    private Component _missionInfoIconCenter;
    private UISprite _missionInfoIconBack;
    private UISprite _missionInfoIcon;
    private UISprite _missionInfoIconUpper;
    private UIRewardPanel _rewardPanel;
    private UILabel _progressLabel;
    private UITexture _lockedRegionImage;
    private UILabel _regionLockedInfoLabel;
    private UISprite _regionLockedInfoBg;
    private UILabel _regionLockedDescLabel;
    private Animation _rigthAnimation;
    private MissionRecomendations _recommendations;
    private UILabel _missionLockedLabel;
    private MissionStartButton _startButton;
    private UIMainButton _preloadButton;
    private UITexture _preloadImage;
    private Transform _preloadImageOutline;
    /// <summary>
    /// Last heroic event data seen, passed by ref to HeroicUpdated so each check compares against
    /// the previous one.
    /// </summary>
    private HeroicEventData _lastEventData;
    private UILabel _powerRecommendedLabel;
    private UILabel _powerWeaponLabel;
    /// <summary>
    /// Set when the highlighted icon changes or the screen closes, forcing the next
    /// SelectMission(MissionData) to rebuild the panel.
    /// </summary>
    private bool _invalidSelection;

    // Down
    private Transform _downInfoPanel;

    // Map
    private List<NUIElement> _mapElements = new List<NUIElement>();
    /// <summary>
    /// Keyed by class name followed by weapon name, e.g. MissionClass.GRIND with WeaponType.NONE
    /// gives "GRINDNONE"; lookups elsewhere must build the key the same way.
    /// </summary>
    private Dictionary<string, MapIcon> _mapIcons = new Dictionary<string, MapIcon>();
    private MapView _mapView;
    /// <summary>
    /// Filled by MapView.SwitchRegion through ref; Populate and AddMapLabel search it for joint and
    /// label children.
    /// </summary>
    private GameObject _currentRegionContainer;
    private MissionData _selectedMission;
    private MapIcon _selectedMapIcon;
    /// <summary>
    /// Loads region preview images that are not yet in memory; results arrive in
    /// Handle_PoolOnSuccess.
    /// </summary>
    private EntityLoadersPool _regionPreloadImagesPool = new EntityLoadersPool();

    public static MissionsScreen Open()
    {
        return NUIWindow.Open<MissionsScreen>();
    }

    /// <summary>
    /// Static, so the last choice per region number outlives this screen instance; written together
    /// with _lastSelectedWeapon in SelectMission(MissionData).
    /// </summary>
    private static Dictionary<int, MissionClass> _lastSelectedClass = new Dictionary<int, MissionClass>();
    private static Dictionary<int, WeaponType> _lastSelectedWeapon = new Dictionary<int, WeaponType>();

    public override bool IsBlockingInput()
    {
        return false;
    }

    public static bool WasGrindSelected()
    {
        // False when the current region has no recorded choice yet.
        return _lastSelectedClass.ContainsKey(MainSingleton.PlayerData.CurrentRegion) && _lastSelectedClass[MainSingleton.PlayerData.CurrentRegion] == MissionClass.GRIND;
    }
    
    public static MissionClass GetLastSelectedMissionClass()
    {
        // A region with no recorded choice reports STORY.
        return _lastSelectedClass.ContainsKey(MainSingleton.PlayerData.CurrentRegion) ? _lastSelectedClass[MainSingleton.PlayerData.CurrentRegion] : MissionClass.STORY;
    }
    
    public int SelectedRegion
    {
        get
        {
            return _regionSelector.selectedRegion;
        }
        private set
        {
            _regionSelector.selectedRegion = value;
        }
    }
    
    private MapIcon selectedMapIcon
    {
        set
        {
            // Keeps at most one icon highlighted: the old one is cleared before the new one is
            // marked. The panel shows the icon, so another icon rebuilds it.
            if (_selectedMapIcon != value)
            {
                _invalidSelection = true;
                if (_selectedMapIcon != null)
                    _selectedMapIcon.selected = false;
                _selectedMapIcon = value;
                if (_selectedMapIcon != null)
                    _selectedMapIcon.selected = true;
            }
        }
    }

    /// <summary>
    /// Resolves all child widgets by hierarchy path once. Later methods assume every path exists,
    /// so renaming a node in the prefab breaks them at use, not here.
    /// </summary>
    void Awake()
    {
        _type = ENUIElementType.MISSIONS_SCREEN;
        GetComponent(ref _rewardPanel, "Right/InfoPanel/Unlocked/Rewards");
        GetComponent(ref _missionInfoLabel, "Right/InfoPanel/Unlocked/MissionInfoLabel");
        GetComponent(ref _missionTitleLabel, "Right/InfoPanel/Unlocked/MissionInfo/MissionTitleLabel");
        GetComponent(ref _missionInfoIconCenter, "Right/InfoPanel/Unlocked/MissionInfo/Center");
        GetComponent(ref _missionInfoIconBack, "Right/InfoPanel/Unlocked/MissionInfo/Center/Back");
        GetComponent(ref _missionInfoIcon, "Right/InfoPanel/Unlocked/MissionInfo/Center/Icon");
        GetComponent(ref _missionInfoIconUpper, "Right/InfoPanel/Unlocked/MissionInfo/Center/IconUpper");
        GetComponent(ref _recommendations, "Right/InfoPanel/Unlocked/Recommendations");
        GetComponent(ref _missionLockedLabel, "Right/InfoPanel/Unlocked/MissionLockedLabel");
        GetComponent(ref _progressLabel, "Right/InfoPanel/Unlocked/ProgressLabel");
        GetComponent(ref _startButton, "Right/InfoPanel/Unlocked/StartButton");
        GetComponent(ref _preloadButton, "Right/InfoPanel/Locked/PreloadButton");
        GetComponent(ref _preloadImage, "Right/InfoPanel/Locked/Image");
        GetComponent(ref _preloadImageOutline, "Right/InfoPanel/Locked/ImageOutline");
        GetComponent(ref _regionLockedInfoLabel, "Right/InfoPanel/Locked/RegionLockedInfoLabel");
        GetComponent(ref _regionLockedInfoBg, "Right/InfoPanel/Locked/RegionLockedInfoBg");
        GetComponent(ref _regionLockedDescLabel, "Right/InfoPanel/Locked/RegionLockedDescLabel");
        GetComponent(ref _powerRecommendedLabel, "Right/InfoPanel/Unlocked/Powers/RecommendedLabel");
        GetComponent(ref _powerWeaponLabel, "Right/InfoPanel/Unlocked/Powers/WeaponLabel");
        Transform tmp = null;
        // The Animation is taken from the InfoPanel node itself; IsReadyToWorkButton uses it to
        // ignore start clicks while the panel animates.
        GetComponent(ref tmp, "Right/InfoPanel");
        _rigthAnimation = tmp.gameObject.animation;
        GetComponent(ref _lockedRegionImage, "Right/InfoPanel/Locked/Image");

        // down
        GetComponent(ref _downInfoPanel, "Down/InfoPanel");
        _downInfoPanel.gameObject.SetActive(false);

        // The selector owns the "Up/" region strip and calls SetRegion whenever the selected
        // region changes.
        _regionSelector.Init(this, "Up/", "Right/InfoPanel/", SetRegion);
        // Hidden
        transform.Find("Hidden").gameObject.SetActive(false);
        // Subscribed once for the object's lifetime and removed in OnDestroy, not on deactivate,
        // so late loads still reach the handler.
        _regionPreloadImagesPool.onSuccess += Handle_PoolOnSuccess;
        _invalidSelection = false;
    }

    void OnLoadingDoTap()
    {
        Refresh();
    }

    void Update()
    {
        // The heroic event state is polled each frame, but the icons refresh only when it changed
        // and no heroic popup is covering the screen.
        if (!HeroicPopup.IsOpened() && MainSingleton.LevelProgression.HeroicUpdated(_regionSelector.selectedRegion, ref _lastEventData))
            RefreshIcons();
    }

    /// <summary>
    /// Popups are closed and the region is marked unlocked before switching. The selector is set at
    /// once and again after the region pack loads. The map is then repopulated and the default
    /// mission chosen, because the pack may not have been present on the first switch.
    /// </summary>
    public void NextRegionUnlocked(int nextRegionNumber)
    {
        MainSingleton.NUI.windowManager.CloseAllPopus();
        MainSingleton.LevelProgression.MarkRegionAsUnlocked(nextRegionNumber);

        RegionData nextRegionData = Singleton<RegionsHelper>.Instance.GetRegionByIndex(nextRegionNumber);
        _regionSelector.SetRegion(nextRegionData);

        Singleton<RegionsHelper>.Instance.LoadRegionPack(nextRegionData, () =>
        {
            _regionSelector.SetRegion(nextRegionData);
            Populate(Singleton<RegionsHelper>.Instance.GetRegionByIndex(_regionSelector.selectedRegion), _regionSelector.isSelectedRegionLocked);
            Refresh();
            SetDefaultMission();
        });
    }
    
    public void GrindJustUnLocked()
    {
        Refresh();
        SetDefaultMission();
    }

    void SetRegion(RegionData regionData)
    {
        // Stored first, because the static selection dictionaries and the mission queries below
        // all read PlayerData.CurrentRegion.
        MainSingleton.PlayerData.CurrentRegion = _regionSelector.selectedRegion;
        _regionLockedInfoLabel.gameObject.SetActive(_regionSelector.isSelectedRegionLocked);
        _regionLockedInfoBg.gameObject.SetActive(_regionSelector.isSelectedRegionLocked);
        _regionLockedDescLabel.text = regionData.RightPanelDesc;

        // With packs present, the lock state follows the selector, and the download button is
        // hidden. Without them the region is forced locked and the download button shows the size
        // still to fetch.
        if (regionData.ArePacksForRegionReadyOrLoaded())
        {
            if (!_regionSelector.isSelectedRegionLocked)
            {
                _preloadImage.gameObject.SetActive(false);
                _preloadImageOutline.gameObject.SetActive(false);
                _regionSelector.SetRegionLocked(false);
            }
            else
            {
                _regionSelector.SetRegionLocked(true);
                _regionLockedInfoLabel.text = Strings.GetStringFormat("COMPLETE ALL 5 STARS IN {0}", "R" + _regionSelector.selectedRegion + " " + Singleton<RegionsHelper>.Instance.GetRegionByNumber(_regionSelector.selectedRegion).Name);
            }

            _preloadButton.gameObject.SetActive(false);
        }
        else
        {
            _regionSelector.SetRegionLocked(true);
            ActivatePreloadButton(regionData);
            _regionLockedInfoLabel.text = _regionSelector.isSelectedRegionLocked ? Strings.GetStringFormat("COMPLETE ALL 5 STARS IN {0}", "R" + _regionSelector.selectedRegion + " " + Singleton<RegionsHelper>.Instance.GetRegionByNumber(_regionSelector.selectedRegion).Name) : string.Empty;
        }
        
        
        // The order matters. The map must switch region and fill _currentRegionContainer before
        // Populate places icons in it, and icons must exist before a mission selection can
        // highlight one.
        SetRegionPreloadImages(regionData);
        _mapView.SwitchRegion(regionData, ref _currentRegionContainer);
        Populate(regionData, _regionSelector.isSelectedRegionLocked);

        MissionClass missionClass;
        WeaponType weaponType;

        // Both entries are written together, so a region either has a full remembered choice or
        // gets the default.
        if (_lastSelectedClass.TryGetValue(_regionSelector.selectedRegion, out missionClass) &&
            _lastSelectedWeapon.TryGetValue(_regionSelector.selectedRegion, out weaponType))
        {
            SelectMission(missionClass, weaponType);
        }
        else
        {
            SetDefaultMission();
        }
        
        // The result is discarded; the call only brings _lastEventData up to date before the icons
        // are refreshed directly below.
        MainSingleton.LevelProgression.HeroicUpdated(_regionSelector.selectedRegion, ref _lastEventData);
        RefreshIcons();
        RefreshBackgroundMap(regionData);
    }
    
    private void RefreshBackgroundMap(RegionData regionData)
    {
        // Regions without missions keep their current background map.
        if (Singleton<MissionsHelper>.Instance.HasMissions(regionData.RegionID))
        {
            _mapView.RefreshBackgroundMap(regionData);
        }
    }

    void OnPreloadButtonClick()
    {
        MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_PROCEED_BUTTON_CLICK);
        // Downloads the selected region's pack. The callback re-runs the region setup through
        // Refresh, then forces the default mission because the icon set has changed.
        Singleton<RegionsHelper>.Instance.LoadRegionPack(Singleton<RegionsHelper>.Instance.GetRegionByIndex(_regionSelector.selectedRegion), () =>
        {
            Refresh();
            SetDefaultMission();
        });
    }

    public void ClickStartButton()
    {
        StartCoroutine(OnStartButtonClick());
    }
    
    /// <summary>
    /// When a tutorial is active, the start waits one frame. The current weapon is taken from
    /// blocking id 0 before any branch, so the brief and the trial popup also see it.
    /// </summary>
    private IEnumerator OnStartButtonClick()
    {
        if (MainSingleton.TutorialRoot != null)
            yield return null;
            
        MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_PROCEED_BUTTON_CLICK);
        MainSingleton.PlayerData.CurrentWeapon = MainSingleton.PlayerData.GetWeaponDataForType(_selectedMission.GetWeaponTypeByBlockingId(0));
        MapFlowScript.GoToView(MapFlowScript.TypeView.Brief);

        // A locked mission only opens the brief view and does not start. A mission with a trial
        // weapon starts only through the popup's callback.
        if (MissionsHelper.IsLocked(_selectedMission, _regionSelector.selectedRegion))
        {
            var brief = FindObjectOfType(typeof(BriefView)) as BriefView;
            brief.Init(_selectedMission);
        }
        else if (!string.IsNullOrEmpty(_selectedMission.TrialWeapon))
        {
            TrialWeaponPopup.Open().Init(_selectedMission.TrialWeapon, _selectedMission.TrialWeaponDescriptionLocal, StartMission);
        }
        else
        {
            StartMission();
        }
    }

    private void StartMission()
    {
        RegionData regionData = Singleton<RegionsHelper>.Instance.GetRegionDataBySceneName(_selectedMission.GetSceneName());
        // Energy is spent and heroic bonuses are added right after TellText returns, not inside
        // its callback, so they happen before the mission loads.
        Storyline.TellText(regionData, () =>
        {
            Loading.LoadMission(_selectedMission);
        });
        MainSingleton.PlayerData.AddHeroicSuitBonuses(_selectedMission);
        MainSingleton.EnergyManager.SpendEnergy(_selectedMission);
    }

    void OnBack()
    {
        MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_PROCEED_BUTTON_CLICK);
        MapFlowScript.GoToView(MapFlowScript.TypeView.Store);
    }

    /// <summary>
    /// _mapView is looked up on each activation and must be found here before any region switch,
    /// since SetRegion and Populate use it. Refresh then triggers the selector's region setup.
    /// </summary>
    protected override void OnActivate()
    {
        base.OnActivate();
        GameMessenger.Subscribe(GameMessenger.Messages.LoadingDoTap, this);
        _mapView = FindObjectOfType(typeof(MapView)) as MapView;
        SetBackButtonAction(OnBack);
        
        _mapView.mapCamera.onChangeRegion += _regionSelector.OnChangeRegion;
        Refresh();
        _regionSelector.SetRegionBlink();
        MainSingleton.PlayerData.CheckEquippedWeapons();
        MainSingleton.PlayerData.CheckEquippedSuitParts();
        MainSingleton.PlayerData.ResetDamageBoost();
    }

    /// <summary>
    /// Reverses the subscriptions from OnActivate, and then removes all map icons so the next
    /// activation repopulates from scratch.
    /// </summary>
    protected override void OnDeactivate()
    {
        GameMessenger.Unsubscribe(GameMessenger.Messages.LoadingDoTap, this);
        _mapView.mapCamera.onChangeRegion -= _regionSelector.OnChangeRegion;
        ClearAll();
        base.OnDeactivate();
    }

    /// <summary>
    /// Example: with grind unlocked it selects GRIND. With grind locked and the ladder not complete
    /// it selects LADDER/NONE, and once the ladder is complete it selects STORY.
    /// </summary>
    public void SetDefaultMission()
    {
        // When grind is locked the default is LADDER with weapon NONE, or STORY once every ladder
        // is passed, so that a passed ladder does not select the default again.
        SelectMission(MainSingleton.LevelProgression.IsGrindLocked() ? (MainSingleton.LevelProgression.IsClassCompleted(MissionClass.LADDER, WeaponType.NONE) ? MissionClass.STORY : MissionClass.LADDER) : MissionClass.GRIND, WeaponType.NONE);
    }

    /// <summary>
    /// Only the grind, daily and elite icons depend on changing data; ladder and story icons keep
    /// the sprite they were created with.
    /// </summary>
    private void RefreshIcons()
    {
        RefreshIcon(Singleton<MissionsHelper>.Instance.GetNextGrindMission(), MissionClass.GRIND);
        MissionData missionDaily = null;
        MissionData missionElite = null;
        MainSingleton.LevelProgression.GetEliteAndDailyMissions(ref missionDaily, ref missionElite);
        RefreshIcon(missionDaily, MissionClass.HEROIC_DAILY);
        RefreshIcon(missionElite, MissionClass.HEROIC_ELITE);
    }

    /// <summary>
    /// Does nothing when the icon for that class was filtered out in Populate. A null mission shows
    /// "IconStory" and disables the icon. Otherwise the sprite is taken from the LADDER config
    /// entry whose weapon matches the mission's first weapon type.
    /// </summary>
    private void RefreshIcon(MissionData missionData, MissionClass missionClass)
    {
        MapIcon info = null;
        if (_mapIcons.TryGetValue(missionClass + WeaponType.NONE.ToString(), out info))
        {
            info.SetIcon(missionData == null ? "IconStory" : Singleton<MissionsHelper>.Instance.MapIconsConfig.items.Find(i => i.missionClass == MissionClass.LADDER && i.weaponType == missionData.WeaponTypes[0]).iconSpriteName);
            info.SetEnabled(missionData != null);
        }
    }

    /// <summary>
    /// The three blocks test disjoint classes, so at most one runs. GRIND always uses the NONE key,
    /// heroic classes use the given weapon, and LADDER and STORY resolve the next mission from
    /// class progress.
    /// </summary>
    public void SelectMission(MissionClass missionClass, WeaponType weaponType)
    {
        if (missionClass == MissionClass.GRIND)
        {
            MissionData missionData = Singleton<MissionsHelper>.Instance.GetNextGrindMission();
            MapIcon mapIcon = null;
            if (_mapIcons.TryGetValue(missionClass + WeaponType.NONE.ToString(), out mapIcon))
                selectedMapIcon = mapIcon;
            RefreshIcon(missionData, missionClass);
            SelectMission(missionData);
        }

        if (missionClass == MissionClass.HEROIC_DAILY || missionClass == MissionClass.HEROIC_ELITE)
        {
            MapIcon mapIcon = null;
            if (_mapIcons.TryGetValue(missionClass + weaponType.ToString(), out mapIcon))
                selectedMapIcon = mapIcon;
            
            // With no current heroic mission the heroic choice falls back to the default, so an
            // expired event never leaves the panel empty.
            var mission = MainSingleton.LevelProgression.GetCurrentHeroicMission();
            if (mission != null)
            {
                RefreshIcon(mission, missionClass);
                SelectMission(mission);
            }
            else
                SetDefaultMission();
        }

        if (missionClass == MissionClass.LADDER || missionClass == MissionClass.STORY)
        {
            // STORY missions are looked up without a weapon; only LADDER lines are split by
            // weapon.
            var weapon = missionClass == MissionClass.LADDER ? weaponType : WeaponType.NONE;
            List<MissionData> missions = Singleton<MissionsHelper>.Instance.GetMissionsData(MainSingleton.PlayerData.CurrentRegion, missionClass, weapon);
            int classProgress = MainSingleton.LevelProgression.GetClassProgress(MainSingleton.PlayerData.CurrentRegion, missionClass, weapon);

            // Progress counts completed missions, so it doubles as the index of the next one.
            // Example: 3 missions and progress 1 select missions[1]; progress 3 means the line is
            // done.
            if (missions.Count == 0 || classProgress >= missions.Count)
            {
                // A finished line falls back to the default only when it was the remembered choice
                // for this region. Otherwise the current selection stays as it is.
                if (_lastSelectedClass.ContainsKey(MainSingleton.PlayerData.CurrentRegion) && _lastSelectedClass[MainSingleton.PlayerData.CurrentRegion] == missionClass)
                {
                    // Safe to index directly: the weapon entry is written in the same step as the
                    // class entry checked above.
                    if (_lastSelectedWeapon[MainSingleton.PlayerData.CurrentRegion] == weaponType || weaponType == WeaponType.NONE)
						SetDefaultMission();
                }
            }
            else
            {
                MapIcon mapIcon = null;
                if (_mapIcons.TryGetValue(missionClass + weaponType.ToString(), out mapIcon))
                    selectedMapIcon = mapIcon;
                SelectMission(missions[classProgress]);
            }
        }
    }

    /// <summary>
    /// With energy turned off the cost block is hidden instead of showing a cost.
    /// </summary>
    private void SetEnergyCost(MissionData mission)
    {
        if (MainSingleton.EnergyManager.TurnOnEnergy)
            _startButton.SetEnergyCost(mission.energyCost);
        else
            TurnOffEnergy();
    }
    
    public void TurnOffEnergy()
    {
        _startButton.HideEnergyBlock();
    }

    private void ActivatePreloadButton(RegionData regionData)
    {
        // Only the packs still missing are counted. The "{0:0.#}" format keeps at most one
        // decimal, e.g. 12.34 shows as "12.3" and 12.0 as "12".
        float totalDownloadSizeOffline = Utils.ConvertBytesToMegabytes(AssetBundlePacksProvider.CalculateOfflineSizeToDownloadForPacks(regionData.GetDependancies()));
        _preloadButton.gameObject.SetActive(true);
        _preloadButton.SetText(Strings.GetStringFormat("DOWNLOAD\n{0:0.#}Mb", totalDownloadSizeOffline));
    }

    /// <summary>
    /// Start clicks are ignored while the right panel's animation is playing.
    /// </summary>
    private bool IsReadyToWorkButton()
    {
        return !_rigthAnimation.isPlaying;
    }

    public void SelectMission(MissionData mission)
    {
        // Reselecting the same mission is a no-op, unless Close or another icon has set
        // _invalidSelection. Then the panel is rebuilt once even for the same mission.
        if (_selectedMission == mission && !_invalidSelection)
            return;

        _invalidSelection = false;
        _selectedMission = mission;
        _missionInfoLabel.text = string.Empty;
        _missionTitleLabel.text = string.Empty;
        _powerRecommendedLabel.text = string.Empty;
        _powerWeaponLabel.text = string.Empty;
        _progressLabel.text = string.Empty;

        if (mission != null)
        {
            if (_selectedMapIcon != null)
            {
                // Grind missions show a shared class title instead of the mission's own name.
                // Without a highlighted icon the title stays blank.
                _missionTitleLabel.text = Strings.GetString(_selectedMapIcon.missionClass == MissionClass.GRIND ? "IDS_GRIND_CLASS_NAME" : _selectedMission.nameId);
            }
            else
            {
                _missionTitleLabel.text = string.Empty;
            }
            _missionInfoLabel.text = Strings.GetStringFormat("Objective: {0}", mission.MapObjectiveDescription);

            _rewardPanel.Init(mission);
            SetEnergyCost(mission);

            _missionInfoIcon.enabled = false;
            _missionInfoIconBack.enabled = false;
            _missionInfoIconUpper.enabled = false;

            if (_selectedMapIcon != null)
            {
                if (_selectedMapIcon.missionClass == MissionClass.LADDER || _selectedMapIcon.missionClass == MissionClass.STORY)
                {
                    // The label is one-based for display. Example: progress 1 of 3 missions shows
                    // "2/3".
                    int classProgress = MainSingleton.LevelProgression.GetClassProgress(MainSingleton.PlayerData.CurrentRegion, mission.Class, mission.WeaponTypes[0]);
                    int maxMissions = Singleton<MissionsHelper>.Instance.GetMissionsData(MainSingleton.PlayerData.CurrentRegion, mission.Class, mission.WeaponTypes[0]).Count;
                    _progressLabel.text += string.Format("{0}/{1}", classProgress + 1, maxMissions);
                }

                // Ladder icons draw their sprite in the upper slot and all other classes in the
                // center slot. All three slots were disabled just above, so only the chosen slot
                // and the back remain visible.
                if (mission.Class != MissionClass.LADDER)
                {
                    _missionInfoIcon.spriteName = _selectedMapIcon._icon.spriteName;
                    UIUtil.ResizeToSpriteSize(_missionInfoIcon, 1f);
                    _missionInfoIcon.enabled = true;
                }
                else
                {
                    _missionInfoIconUpper.spriteName = _selectedMapIcon._icon.spriteName;
                    UIUtil.ResizeToSpriteSize(_missionInfoIconUpper, 1f);
                    _missionInfoIconUpper.enabled = true;
                }

                _missionInfoIconBack.spriteName = _selectedMapIcon._back.spriteName;
                UIUtil.ResizeToSpriteSize(_missionInfoIconBack, 1f);
                _missionInfoIconBack.enabled = true;
            }

            if (mission.Class != MissionClass.STORY)
            {
                _powerRecommendedLabel.enabled = true;
                _powerWeaponLabel.enabled = true;
                // Power figures come from the mission's worst blocking id. The weapon line uses
                // that blocking's colour and shows 0 when the player has no data for that weapon
                // type.
                int index = mission.GetWorseBlockingId();
                _powerRecommendedLabel.text = Strings.GetStringFormat("RECOMMENDED POWER: {0}", mission.DifficultyPointsByIdx(index));
                PlayerWeaponData _weaponPower = MainSingleton.PlayerData.GetWeaponDataForType(mission.GetWeaponTypeByBlockingId(index));
                _powerWeaponLabel.text = Strings.GetStringFormat("WEAPON POWER: {0}{1}", UIUtil.ToNGUIString(mission.GetWeaponColorForBlocking(index)), _weaponPower != null ? _weaponPower.guiPower : 0);
            }
            else
            {
                _powerRecommendedLabel.enabled = false;
                _powerWeaponLabel.enabled = false;
            }

            // A choice is remembered only while an icon is highlighted, so missions picked with no
            // icon on the map do not overwrite the region's stored class and weapon.
            if (_selectedMapIcon != null)
            {
                _lastSelectedClass[MainSingleton.PlayerData.CurrentRegion] = _selectedMapIcon.missionClass;
                _lastSelectedWeapon[MainSingleton.PlayerData.CurrentRegion] = _selectedMapIcon.weaponType;

                _recommendations.Init(mission);
            }
        }

        _startButton.gameObject.SetActive(mission != null);
        // The start handler is re-bound on every rebuild and is guarded by IsReadyToWorkButton.
        _startButton.Init(() =>
        {
            if (!IsReadyToWorkButton()) return;
            ClickStartButton();
        }, true);

        _recommendations.gameObject.SetActive(mission != null);
        _missionLockedLabel.text = null;
        _preloadButton.SetStyle(UIMainButton.Style.Positive);
        _preloadButton.SetSize(_preloadButton.width, 168f);
        _preloadButton.onClick = OnPreloadButtonClick;

        // Places the preload button near the screen bottom. Example: ScreenHeight 768 and height
        // 168 give -384 + 84 + 10 = -290, so the bottom edge sits 10 units above the screen edge
        // if the pivot is centered.
        float up = - UIUtil.ScreenHeight() / 2f + _preloadButton.height / 2f + 10;
        Util.SetLocalY(_preloadButton.cachedTransform, up);
    } // SelectMission

    public void Refresh()
    {
        // Re-applies the player's current region through the selector, which re-runs the full
        // region setup.
        _regionSelector.SetRegion(MainSingleton.PlayerData.CurrentRegion);
    }
    
    private void ClearAll()
    {
        // Pops from the end; an element already destroyed is only dropped from the list.
        while (_mapElements.Count > 0)
        {
            // Comparing a Unity object with true uses its bool conversion, which is false once the
            // object is destroyed.
            if (_mapElements[_mapElements.Count - 1] == true)
                _mapElements[_mapElements.Count - 1].Remove();
            _mapElements.RemoveAt(_mapElements.Count - 1);
        }

        _mapIcons.Clear();
        // Going through the setter marks the selection invalid, so the next
        // SelectMission(MissionData) rebuilds the panel even for the same mission.
        selectedMapIcon = null;
    }

    public override void Close()
    {
        base.Close();
        _invalidSelection = true;
    }

    /// <summary>
    /// Clears old icons, then decides whether the region map is hidden. It is hidden only when the
    /// region has missions and its pack is missing or it is locked. Otherwise it creates one icon
    /// for each config entry that passes the filters.
    /// </summary>
    public void Populate(RegionData regionData, bool isRegionLocked)
    {
        ClearAll();
        
        bool isMapHidden = false;
        int regionIndex = RegionsHelper.RegionId2Index(regionData.RegionID);
        List<MissionData> missionsData = Singleton<MissionsHelper>.Instance.GetMissionsData(regionIndex);

        if (missionsData != null && missionsData.Count > 0)
        {
            bool regionPackIsLoadedOrReady = regionData != null ? regionData.ArePacksForRegionReadyOrLoaded() : true;
            isMapHidden = !regionPackIsLoadedOrReady || isRegionLocked;
        }

        string regionPrimaryGunTitle = Strings.GetStringFormat("{0} CAMPAIGN", regionData.Name);
        _mapView.RegionLocked(regionIndex, isMapHidden, regionPrimaryGunTitle);

        if (!isMapHidden)
        {
            // Example: 1080/1920 = 0.5625 uses the "Type1" joints, while 1536/2048 = 0.75 reaches
            // the 0.6 threshold and uses "Type2".
            float screenAspectRatio = (float)Screen.height / Screen.width;
            string joint = "Type1";
            
            if (screenAspectRatio >= 0.6f)
                joint = "Type2";
            
            List<IconInfo> list = Singleton<MissionsHelper>.Instance.MapIconsConfig.items;

            using (var pi = list.GetEnumerator())
            {
                while (pi.MoveNext())
                {
                    IconInfo info = pi.Current;
                    // Each filter skips an icon that has no valid target. Ladders are shown per
                    // weapon by progression, completed story is hidden, grind needs unlocking, and
                    // each heroic icon needs a current event of its own type.
                    if (info.missionClass == MissionClass.LADDER && !MainSingleton.LevelProgression.ShowLadder(info.weaponType))
                        continue;
                    if (info.missionClass == MissionClass.STORY && MainSingleton.LevelProgression.IsClassCompleted(info.missionClass, info.weaponType))
                        continue;
                    if (info.missionClass == MissionClass.GRIND && MainSingleton.LevelProgression.IsGrindLocked())
                        continue;
                    if (info.missionClass == MissionClass.HEROIC_DAILY && (MainSingleton.LevelProgression.GetCurrentHeroicEvent() == null || MainSingleton.LevelProgression.GetCurrentHeroicEvent().HeroicMissionTypeID != HeroicMissionType.Daily))
                        continue;
                    if (info.missionClass == MissionClass.HEROIC_ELITE && (MainSingleton.LevelProgression.GetCurrentHeroicEvent() == null || MainSingleton.LevelProgression.GetCurrentHeroicEvent().HeroicMissionTypeID != HeroicMissionType.Special))
                        continue;

                    MapIcon mapIcon = NUIElement.Create<MapIcon>(info.mapIconPrefab);
                    GameObject mapJoint = Util.FindChild(_currentRegionContainer, joint);
                    // The joint is matched by name, ignoring case, inside the aspect-specific
                    // container.
                    GameObject targetParent = Util.FindCustomChild(mapJoint, n => string.Compare(n.name, info.mapJoint, true) == 0);
                    // Only icons placed under a found joint are wired up and registered for lookup
                    // and cleanup.
                    if (targetParent)
                    {
                        Util.SetParentAndReset(mapIcon.cachedTransform, targetParent.transform);
                        mapIcon.Init(info.missionClass, info.weaponType, _mapView, info.iconSpriteName);
                        mapIcon.onClick = (mi) =>
                        {
                            SelectMission(mi.missionClass, mi.weaponType);
                            // Opening the popup is decided after the selection, by comparing with
                            // the current heroic mission, so only heroic picks that resolved to
                            // the live event open it.
                            if (_selectedMission == MainSingleton.LevelProgression.GetCurrentHeroicMission())
                            {
                                HeroicPopup.Open();
                                _lastEventData = null; // Reset counter and display as soon as possible
                            }
                        };

                        mapIcon.SetEnabled(true);
                        if (info.missionClass == MissionClass.HEROIC_DAILY || info.missionClass == MissionClass.HEROIC_ELITE)
                        {
                            mapIcon.updateTextDelegate = () => MainSingleton.LevelProgression.GetHeroicEventCounterText();
                        }
                        else
                            mapIcon.updateTextDelegate = null;

                        _mapElements.Add(mapIcon);

                        // Add throws on a repeated key, so each config entry needs a distinct
                        // class and weapon pair.
                        _mapIcons.Add(info.missionClass.ToString() + info.weaponType, mapIcon);
                    }
                }
            }
        }
    }

    private void AddMapLabel(string text)
    {
        // The label goes under a child named "Text", matched by name ignoring case. It is tracked
        // in _mapElements even when no such child exists, so ClearAll still removes it.
        NUIElement mapLabel = NUIElement.Create<NUIElement>("MapLabel");
        GameObject targetLabelParent = Util.FindCustomChild(_currentRegionContainer, n => string.Compare(n.name, "Text", true) == 0);
        
        if (targetLabelParent != null)
        {
            Util.SetParentAndReset(mapLabel.cachedTransform, targetLabelParent.transform);
        }
        
        _mapElements.Add(mapLabel);
    }

    void OnDestroy()
    {
        // Also drops the subscriptions from OnActivate. Removing a handler that is not attached
        // leaves a C# event unchanged, so this is harmless after OnDeactivate has already run.
        EntityLoadersPool.UnHandle(ref _regionPreloadImagesPool, Handle_PoolOnSuccess);
        GameMessenger.Unsubscribe(GameMessenger.Messages.LoadingDoTap, this);
        _mapView.mapCamera.onChangeRegion -= _regionSelector.OnChangeRegion;
    }

    public string DebugString()
    {
        return _selectedMission.MissionName;
    }

    /// <summary>
    /// The preview is shown only when a texture exists and the region is locked or its packs are
    /// missing. The flag asks for a background refresh, which is needed when the images arrive
    /// after SetRegion has finished.
    /// </summary>
    private void SetRegionPreloadImages(RegionData regionData, bool reloadMapBackground)
    {
        if (null != regionData.RegionPreloadImages.ImageTexture)
        {
            if (_regionSelector.isSelectedRegionLocked || !regionData.ArePacksForRegionReadyOrLoaded())
            {
                _preloadImage.gameObject.SetActive(true);
                UIUtil.SetTexture(_preloadImage, regionData.RegionPreloadImages.ImageTexture);
                _preloadImageOutline.gameObject.SetActive(true);
            }
        }

        if (reloadMapBackground)
        {
            RefreshBackgroundMap(regionData);
        }
    }

    private void SetRegionPreloadImages(RegionData regionData)
    {
        // Hidden first, so a region without images never keeps the previous region's preview.
        _preloadImage.gameObject.SetActive(false);
        _preloadImageOutline.gameObject.SetActive(false);
        RegionPreloadImages regionPreloadImages = regionData.RegionPreloadImages;

        if (regionPreloadImages != null)
        {
            // Images already loaded are applied at once without a background refresh, since
            // SetRegion refreshes the background itself. Otherwise they are loaded asynchronously.
            if (AssetBundlePacksProvider.IsEntityLoaded(regionPreloadImages.id))
            {
                SetRegionPreloadImages(regionData, false);
            }
            else
            {
                _regionPreloadImagesPool.StartOperation(regionPreloadImages.id, regionPreloadImages);
            }
        }
    }

    void Handle_PoolOnSuccess(EntityLoader entityLoader)
    {
        RegionPreloadImages preloadImages = entityLoader.GetData<RegionPreloadImages>();
        RegionData regionData = Singleton<RegionsHelper>.Instance.GetRegionByIndex(_regionSelector.selectedRegion);
        // A load can finish after the player has moved to another region, so only images for the
        // region selected now are applied.
        if (preloadImages.regionId == regionData.RegionID)
        {
            SetRegionPreloadImages(regionData, true);
        }
    }
}
