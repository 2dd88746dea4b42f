/*
 * Shows one heroic event as a horizontal strip of mission slots, with a right panel for rewards
 * and the start button, and a rules view that replaces both. Awake caches the widgets and creates
 * a pool of hidden slots sized to the longest event in the config. Each frame, Update asks
 * LevelProgression whether the heroic data changed; it may replace _selectedEvent through its ref
 * argument, and a true result makes SelectEvent rebuild the strip. After a rebuild, Update eases
 * the draggable panel toward the slot of the current mission until that slot is centred or the
 * user drags. The start button hands the chosen mission to the MissionsScreen, going through
 * HeroicRecommendationsPopup when buffs are missing.
 */
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Zenmetor.Localization;

public class HeroicPopup : NUIPopup
{
    private UISimpleButton        _closeButton;
    private UISimpleButton        _rulesButton;
    private UISimpleButton        _backButton;
    private MissionStartButton    _startButton;
    private UILabel               _mainTitle;
    private UILabel               _mainText;
    private UILabel               _rulesText;
    /// <summary>
    /// Element 1 is shown only for events of the Special mission type.
    /// </summary>
    private UITexture[]           _lastImages = new UITexture[2];
    private UILabel               _lastCount;
    private UIBigTimer            _bigTimer;
    private UIDotsIndicator       _dots;
    /// <summary>
    /// Index of the slot that Update scrolls toward; -1 means no automatic scroll is pending.
    /// </summary>
    private int                   _selectedSlotIdx = 0;

    /// <summary>
    /// Local horizontal distance between neighbouring slots: slot i sits at x = 300 * i, so slot 3
    /// is at 900.
    /// </summary>
    private const float           SLOTS_GAP = 300.0f;

    private Transform _rules;
    private Transform _rightPanel;
    private Transform _unlocked;

    /// <summary>
    /// Filled in reverse order of the child names, so element 0 is MysteryBoxItem3. SelectEvent
    /// passes the array positions 0, 1 and 2 to Init.
    /// </summary>
    private MysteryBoxItem[]  _mysteryBoxItems = new MysteryBoxItem[3];

    /// <summary>
    /// Null while no event is shown. Update passes this field by ref to HeroicUpdated, which may
    /// replace it.
    /// </summary>
    private HeroicEventData                   _selectedEvent;
    private HeroicEventProgressionInformation _info;

    /// <summary>
    /// SelectEvent indexes this pool by mission position, so its length must cover the mission
    /// count of every event it shows.
    /// </summary>
    private List<HeroicPopupSlot> _slots = new List<HeroicPopupSlot>();
    private Transform             _list;
    private UIPanel               _clippingPanel;
    private UIDraggablePanel      _draggablePanel;

    public static bool IsOpened()
    {
        return (Util.FindChildWithComponent<HeroicPopup>(MainSingleton.NUI) != null);
    }

    public static HeroicPopup Open()
    {
        return (NUIWindow.Open<HeroicPopup>());
    }

    /// <summary>
    /// Clears the selection and the slots, and restores the main view even when the popup is closed
    /// from the rules view.
    /// </summary>
    public override void Close()
    {
        _selectedEvent = null;
        _draggablePanel.ResetPosition();
        ClearSlots();
        _rules.gameObject.SetActive(false);
        _unlocked.gameObject.SetActive(true);
        _rightPanel.gameObject.SetActive(true);

        base.Close();
    }

    void Awake()
    {
        // Only the close button, the start button and the back button dismiss or change the view.
        closeOnTapOutsideOfWindow = false;

        GetComponent(out _closeButton, "CloseButton");
        _closeButton.onClick = () => Close();

        GetComponent(out _clippingPanel,      "Unlocked/Draggable");
        _draggablePanel = _clippingPanel.GetComponent<UIDraggablePanel>();
        GetComponent(out _list,               "Unlocked/Draggable/List");
        GetComponent(out _dots,               "Unlocked/Dots");
        GetComponent(out _bigTimer,           "Unlocked/Timer");
        GetComponent(out _startButton,        "RightPanel/StartButton");
        GetComponent(out _backButton,         "Rules/ButtonBack");
        GetComponent(out _mysteryBoxItems[0], "RightPanel/MysteryBoxItem3");
        GetComponent(out _mysteryBoxItems[1], "RightPanel/MysteryBoxItem2");
        GetComponent(out _mysteryBoxItems[2], "RightPanel/MysteryBoxItem1");

        GetComponent(out _lastImages[0], "RightPanel/Image");
        GetComponent(out _lastImages[1], "RightPanel/ImageAdditional");

        // Leaving the rules view also drops the selected event, as Close does.
        _backButton.onClick = () =>
        {
            _rules.gameObject.SetActive(false);
            _unlocked.gameObject.SetActive(true);
            _rightPanel.gameObject.SetActive(true);
            _selectedEvent = null;
        };

        GetComponent(out _rulesButton, "RightPanel/ButtonRules");
        _rulesButton.onClick = () =>
        {
            _rules.gameObject.SetActive(true);
            _unlocked.gameObject.SetActive(false);
            _rightPanel.gameObject.SetActive(false);
        };

        GetComponent(out _lastCount, "RightPanel/LastCount");

        GetComponent(out _mainTitle, "Unlocked/FrontTitle/Title1");
        GetComponent(out _mainText,  "Unlocked/FrontText/Label2");

        GetComponent(out _rules     , "Rules");
        GetComponent(out _unlocked  , "Unlocked");
        GetComponent(out _rightPanel, "RightPanel");
        GetComponent(out _rulesText , "Rules/SimpleScroll/List/Items/Label2");
        _rules.gameObject.SetActive(false);

        var events = Singleton<MissionsHelper>.Instance.HeroicEventsConfig.items;

        // The longest mission list sets the pool size. For events of 5 and 8 missions, 8 slots are
        // created, and all stay hidden until SelectEvent.
        var maxMissions = 0;
        foreach (var eventData in events)
        {
            if (maxMissions < eventData.MissionsList.Length)
            {
                maxMissions = eventData.MissionsList.Length;
            }
        }

        for (int i = 0; i < maxMissions; i++)
        {
            _slots.Add(Create<HeroicPopupSlot>("HeroicPopupSlot"));
            _slots[i].gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // The button looks up the current heroic mission again when it is pressed. If there is
        // none, it only refreshes the mission screen. The popup closes in both cases.
        _startButton.Init(() =>
        {
            var missionScreen = (MissionsScreen)MainSingleton.NUI.screen;
            var heroicMission = MainSingleton.LevelProgression.GetHeroicMission(_selectedEvent);

            if (heroicMission != null)
            {
                // A second lookup by mission and event ID gives the MissionData that the screen
                // selects and that the buff check needs.
                var missionData = (MissionData)MainSingleton.LevelProgression.GetHeroicMission(heroicMission.HeroicMissionID, _selectedEvent.HeroicEventID);

                missionScreen.SelectMission(missionData);
                var buffList = MainSingleton.PlayerData.GetMissingBuffs(missionData);

                // The recommendations popup receives ClickStartButton as its battle callback, so
                // the mission starts only if the player chooses to fight without the buffs.
                if (buffList.Count > 0)
                {
                    var popup = HeroicRecommendationsPopup.Open();
                    popup.Init(buffList, () => {
                        missionScreen.ClickStartButton();
                    });
                }
                else
                {
                    missionScreen.ClickStartButton();
                }
            }
            else
                missionScreen.Refresh();

            Close();
        }, false);
    }

    void SetRegion(RegionData regionData)
    {
        _draggablePanel.DisableSpring();
    }

    /// <summary>
    /// Also hides the whole draggable panel. SelectEvent shows it again only when an event is
    /// selected.
    /// </summary>
    void ClearSlots()
    {
        foreach(var item in _slots)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }
        }

        _draggablePanel.gameObject.SetActive(false);
    }

    void SelectEvent()
    {
        // Stays -1, with no auto-scroll, when the progress index matches none of the event's
        // missions.
        _selectedSlotIdx = -1;

        ClearSlots();
        if (_selectedEvent != null)
        {
            _draggablePanel.gameObject.SetActive(true);

            _mainTitle.text = Strings.GetString(_selectedEvent.Name);
            _mainText.text  = Strings.GetString(_selectedEvent.Description);

            // progress is the index of the current mission. Update also reads _info to drive the
            // timer.
            _info = MainSingleton.LevelProgression.GetHeroicEventProgressInfo(_selectedEvent.HeroicEventID);

            for (var i = 0; i < _selectedEvent.MissionsList.Length; i++)
            {
                var missionData = (MissionData)MainSingleton.LevelProgression.GetHeroicMission(_selectedEvent.MissionsList[i], _selectedEvent.HeroicEventID);

                _slots[i].gameObject.SetActive(true);
                _slots[i].transform.parent = _list;

                var k = i;

                // The current mission's slot becomes the scroll target. With more than 2 missions,
                // the target is kept between index 2 and n - 2. For n = 8, progress 0 or 1 gives
                // 2, progress 7 gives 6, and progress 4 stays 4.
                if (i == _info.progress)
                {
                    var n = _selectedEvent.MissionsList.Length;

                    _selectedSlotIdx = i;
                    if ( 2 < n )
                    {
                        if (k < 2)
                        {
                            _selectedSlotIdx = 2;
                        } 
                        else if ( k > n - 2 )
                        {
                            _selectedSlotIdx = n - 2;
                        }
                    }                    

                    // For n = 8 this gives 4 dots. For n = 5 it gives 1, and the dots are hidden.
                    _dots.dotsCount = n - 4;
                    _dots.gameObject.SetActive( _dots.dotsCount > 1 );

                    // The energy cost comes from the current mission only, so it is not updated
                    // when no slot matches progress.
                    _startButton.SetEnergyCost(missionData.energyCost);
                    _startButton.SetSize(360, 100);
                }

                _slots[i].transform.localScale = Vector3.one;
                _slots[i].transform.localPosition = Vector3.right * SLOTS_GAP * (k);

                // Slots are initialised in mission order, which the slot's static reward-run
                // counting depends on.
                _slots[i].Init(i, missionData, _selectedEvent, _info);

                // The last mission supplies the reward count label and the three mystery box items
                // for the right panel.
                if (i == _selectedEvent.MissionsList.Length - 1)
                {
                    _lastCount.text = "x" + missionData.RewardItemCount;

                    var idx = 0;

                    foreach (var item in _mysteryBoxItems)
                    {
                        item.Init(missionData, idx++, false);
                    }
                }
            }
             
            // With no rules text, the rules button is hidden and the previous rules label text is
            // left as it was.
            _rulesButton.gameObject.SetActive(!string.IsNullOrEmpty(_selectedEvent.Rules));
            if (!string.IsNullOrEmpty(_selectedEvent.Rules))
            {
                _rulesText.text = Strings.GetString(_selectedEvent.Rules);
            }
            
            _lastImages[1].gameObject.SetActive(_selectedEvent.HeroicMissionTypeID == HeroicMissionType.Special);
        }
    }


    /// <summary>
    /// Returns the scroll position as a fraction from 0 to 1. mint is how far the content extends
    /// past the left clip edge and maxt how far past the right; each is divided by the content
    /// width and clamped. With the clip centred at 0 and 600 wide, content from -900 to 900 gives
    /// 600/1800 on each side, so the result is 0.5. Content from -300 to 1500 gives mint 0, so the
    /// result is 0.
    /// </summary>
    float CalcScrollPos()
    {
        var cron  = _draggablePanel.bounds;
        var lewy  = (Vector2)cron.min;
        var prawy = (Vector2)cron.max;

        var cr = _clippingPanel.clipRange;
        var halfWidth = cr.z * 0.5f;
        var mint  = cr.x - halfWidth - cron.min.x;
        var maxt  = cron.max.x - halfWidth - cr.x;
        var width = prawy.x - lewy.x;

        mint = Mathf.Clamp01( mint / width );
        maxt = Mathf.Clamp01( maxt / width );

        var size = mint + maxt;

        var pos  = mint / size;
        return pos;
    }

    void Update()
    {
        // A true result means the selected event or its progress must be redrawn.
        if (MainSingleton.LevelProgression.HeroicUpdated(MainSingleton.PlayerData.CurrentRegion, ref _selectedEvent))
        {
            SelectEvent();
        }

        // The timer is refreshed only while it is visible in the hierarchy.
        if (_info != null && _bigTimer.gameObject.activeInHierarchy)
        {
            _bigTimer.SetTimeSpan(_info.GetTimeSpan());
        }

        // For 4 dots at scroll position 0.5, (4 - 1) * 0.5 = 1.5 truncates to dot 1.
        _dots.currentDot = (int)( (_dots.dotsCount - 1) * CalcScrollPos());

        if ( _selectedSlotIdx != -1 )
        {
            // Momentum beyond this small threshold means the user is dragging, and that cancels
            // the automatic scroll.
            if ( Mathf.Abs( _draggablePanel.currentMomentum.x ) > 0.005f )
            {
                _selectedSlotIdx = -1;
            }
            else
            {

                // Viewport x of the target slot. The distance from 0.5 is its offset from the
                // screen centre.
                var wp = MainSingleton.NUI.uiCamera.cachedCamera.WorldToViewportPoint( _slots[_selectedSlotIdx].transform.position );
                var delta = wp.x - 0.5f;
                var absdelta = Mathf.Abs( delta * UIUtil.ScreenWidth() );

                // Speed grows with the offset. The offset is scaled by 1.3 and clamped to 0..1, so
                // offsets of about 0.77 of the viewport or more give the full interpolator input.
                var speed = Interpolators.cubicOut( Mathf.Clamp01( Mathf.Abs( delta ) * 1.3f ), 40.0f, 4960.0f, 1.0f );

                // Moves against the offset's sign. The frame time is capped at 0.1 s so a long
                // frame does not cause a jump, and the step is clamped to the computed remaining
                // distance.
                var delta3 = new Vector3( Mathf.Clamp( -Mathf.Sign( delta ) * Mathf.Min( Time.deltaTime, 0.1f ) * speed, -absdelta, absdelta ), 0.0f, 0.0f );

                _draggablePanel.MoveRelative( delta3 );

                // Within 0.001 of the centre, the slot counts as centred and scrolling stops.
                if ( Mathf.Abs( delta ) < 0.001f )
                {
                    _selectedSlotIdx = -1;
                }
            }
        }
    }
}
