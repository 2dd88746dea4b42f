/*
 * Drives the event's main screen: a countdown, the total spent with the gap to the next goal, a
 * progress bar with goal markers, and a scrolling list of reward tiers. AddTier, called once per
 * goal, makes a reward tile for every tier and a bar marker only for tiers of the current rewards
 * level, keeps the goals sorted, flags the highest goal as the grand prize and places the markers.
 * Setting totalSpended then fills the next-goal labels and moves the slider between the markers
 * around the total. Activate stores the end date and shows the screen; enabling hides the home
 * screen's extras, and disabling restores them and raises Closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VIPEventScreen : MonoBehaviour, IVIPEventInfoUIView
{
    public event Action<IVIPEventInfoUIView> Closed = a => { };
    /// <summary>
    /// Bar width in the same local units as marker positions; GetPlatePosition spreads goals over
    /// it and the slider maps positions back onto the foreground's full width.
    /// </summary>
    public float progressBarWidth;

    private DateTime _endDate;
    /// <summary>
    /// AddTier compares each tier's level with this value, so it must be set before tiers are
    /// added.
    /// </summary>
    private int _currentRewardsLevel;
    private UIBigTimer _bigTimer;

    private UILabel _totalSpendLabel;
    private UILabel _lackToNextTierLabel;
    private UILabel _nextTierLabel;
    private UISlider _progressSlider;
    /// <summary>
    /// Foreground scale at full fill, captured in Awake right after the slider is set to 1.
    /// </summary>
    private float _sliderInitialWidth;
    private Transform _progressPlatesRoot;
    private GameObject _platesPrefab;
    private Transform _rewardsListRoot;
    private GameObject _rewardPrefab;
    private UIBaseButton _detailsButton;
    private int _maxGoal;

    /// <summary>
    /// Keyed by goal, so each goal has one tier; the plate is null for tiers outside the current
    /// level.
    /// </summary>
    private Dictionary<int, TierView> _goalToViewCollection = new Dictionary<int, TierView>();

    public bool Active
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }

    public int totalSpended
    {
        set
        {
            _totalSpendLabel.text = value.ToString("N0");
            FillToReward(value);
            
            // Finds the first goal above the total and interpolates between its marker and the
            // previous one; once the total has reached every goal, the slider keeps its value.
            for (int i = 0; i < _sortedGoals.Count; i++)
            {
                int goal = _sortedGoals[i];
                if (goal > value)
                {
                
                    int prevGoal = i > 0 ? _sortedGoals[i-1] : 0;
                    float globalX1 = _goalToViewCollection[goal].vipEventProgressPlate.position;
                    // A previous goal with no plate (none, or the last goal of a lower level, which
                    // is startGoal) is treated as the bar start.
                    float globalX2 = prevGoal > 0 && _goalToViewCollection[prevGoal].vipEventProgressPlate != null ? _goalToViewCollection[prevGoal].vipEventProgressPlate.position : 0f;
                    // Example: previous goal 100 at x 60, next goal 300 at x 180 and a total of
                    // 200 give 60 + 120 * 100 / 200 = 120.
                    var progressBarGlobalX = (globalX1 - globalX2) * (value - prevGoal)/(goal - prevGoal) + globalX2;

                    // Totals less than 5 above startGoal show an empty bar; otherwise, with a
                    // foreground width of 700 and a bar width of 600, x 120 gives (700 - 600 +
                    // 120) / 700, about 0.31.
                    _progressSlider.sliderValue = (value - startGoal >= 5) ? (_sliderInitialWidth - progressBarWidth + progressBarGlobalX) / _sliderInitialWidth : 0f;

                    break;    
                }

            }
        }
    }

    public int currentRewardsLevel
    {
        set
        {
            _currentRewardsLevel = value;
        }
    }

    /// <summary>
    /// The goal at the bar's left end, used by GetPlatePosition and the slider.
    /// </summary>
    public int startGoal { get; set; }

    /// <summary>
    /// Ascending copy of the dictionary keys, rebuilt after each tier is added.
    /// </summary>
    private List<int> _sortedGoals = new List<int>();

   
    class TierView
    {
        public VIPEventRewardView vipEventRewardView { get; private set; }
        public VIPEventProgressPlate vipEventProgressPlate;
        public int level { get; private set; }

        public TierView(VIPEventRewardView vipEventRewardView, int level)
        {
            this.vipEventRewardView = vipEventRewardView;
            this.level = level;
        }
    }

    public IVIPEventTierUIView AddTier(int goal, int level, IEnumerable<VIPEventTierRewardConf> rewardItems)
    {
        // A goal already present adds nothing and returns null.
        if (!_goalToViewCollection.ContainsKey(goal))
        {
            var goalGameObject = (GameObject)Instantiate(_rewardPrefab);
            // The clone is named by its six-digit zero-padded goal, 1500 becoming "001500".
            goalGameObject.name = goal.ToString("D6");
            goalGameObject.transform.SetParent(_rewardsListRoot, false);

            var vipEventRewardView = goalGameObject.GetComponent<VIPEventRewardView>() ?? goalGameObject.AddComponent<VIPEventRewardView>();
            vipEventRewardView.Init(goal, rewardItems);

            var tierView = new TierView(vipEventRewardView, level);

            _goalToViewCollection.Add(goal, tierView);

            if (level == _currentRewardsLevel)
            {

                var goalPlateGameObject = (GameObject)Instantiate(_platesPrefab);
                goalPlateGameObject.name = goal.ToString("D6");
                goalPlateGameObject.transform.SetParent(_progressPlatesRoot, false);

                var vipEventProgressPlate = goalPlateGameObject.GetComponent<VIPEventProgressPlate>() ?? goalPlateGameObject.AddComponent<VIPEventProgressPlate>();
                vipEventProgressPlate.Init(goal);

                tierView.vipEventProgressPlate = vipEventProgressPlate;

            }
            
            _sortedGoals = _goalToViewCollection.Keys.ToList();
            _sortedGoals.Sort();

            
            var sortedGoalsFromEnd = new List<int>(_sortedGoals);
            sortedGoalsFromEnd.Reverse();
            
            int ii = 0;
            // The largest goal comes first: it takes sibling index 0 and is the only tile marked
            // grand prize, so adding a higher goal moves the flag to the new tile.
            foreach (var goalFromEnd in sortedGoalsFromEnd)
            {
                var plateFromEnd = _goalToViewCollection[goalFromEnd].vipEventRewardView;
                plateFromEnd.transform.SetSiblingIndex(ii);
                plateFromEnd.grandPrize = (ii == 0);
                ii++;
            }
            

            UIGrid grid = _rewardsListRoot.GetComponent<UIGrid>();
            if (grid)
            {
                // The grid is repositioned after the sibling order changes so the tiles follow the
                // new order.
                grid.Reposition();
            }


            if (tierView.vipEventProgressPlate != null)
            {

                float previousPlateRight = 0;
                // A new highest goal rescales the whole bar, so every marker is placed again from
                // left to right, each kept clear of the one before; a smaller goal places only its
                // own marker and leaves the later ones where they are.
                if (goal > _maxGoal)
                {
                    _maxGoal = goal;

                    foreach (var goalInHashSet in _sortedGoals)
                    {
                        var progressPlateInGoal = _goalToViewCollection[goalInHashSet].vipEventProgressPlate;
                        if (progressPlateInGoal == null)
                        {
                            continue;
                        }
                        progressPlateInGoal.position = GetPlatePosition(previousPlateRight, progressPlateInGoal);

                        previousPlateRight = progressPlateInGoal.position + progressPlateInGoal.width/2;
                        progressPlateInGoal.stickState = true;
                    }

                    // The marker at the top goal is the one left without a stick.
                    tierView.vipEventProgressPlate.stickState = false;
                }
                else
                {
                    if (_sortedGoals.Count > 1)
                    {
                        int previousGoalIndex = _sortedGoals.IndexOf(goal);
                        int index = previousGoalIndex > 0 ? previousGoalIndex - 1 : -1;
                        if (index >= 0)
                        {
                            var previousPlate = _goalToViewCollection[_sortedGoals[index]].vipEventProgressPlate;
                            if (previousPlate != null)
                            {
                                previousPlateRight = previousPlate.position + previousPlate.width/2;
                            }    
                        }
                    }

                    tierView.vipEventProgressPlate.position = GetPlatePosition(previousPlateRight, tierView.vipEventProgressPlate);
                }
            }

            return vipEventRewardView;
        }
        return null;
    }

    private float GetPlatePosition(float previousPlateRight, VIPEventProgressPlate plate)
    {
        // Maps a goal onto the bar linearly: with startGoal 0, a max of 1000 and a width 600, goal
        // 250 lands at 150. When the max equals startGoal its plate stands at the end.
        float x = _maxGoal != startGoal ? progressBarWidth * (plate.goal - startGoal) / (_maxGoal - startGoal) : progressBarWidth;
        // Markers keep a gap: after a right edge at 100, a marker 40 wide goes no lower than 160,
        // even if its goal maps to 150.
        float edge = previousPlateRight + plate.width * 1.5f;
        if (x < edge)
        {
            x = edge;
        }
        return x;
    }

    public void RemoveAllTiers()
    {
        // MinValue makes the next tier added with a marker count as a new maximum.
        _maxGoal = int.MinValue;
        foreach (var tierView in _goalToViewCollection.Values)
        {
            if (tierView.vipEventRewardView)
            {
                Destroy(tierView.vipEventRewardView.gameObject);
            }
            if (tierView.vipEventProgressPlate)
            {
                Destroy(tierView.vipEventProgressPlate.gameObject);
            }
        }

        _goalToViewCollection.Clear();
    }

    public void Close()
    {
    }

    protected virtual void Awake()
    {
        var screenTransform = transform;
        _bigTimer = Util.FindComponentInChilds<UIBigTimer>(screenTransform, "Timer");

        _totalSpendLabel = Util.FindComponentInChilds<UILabel>(screenTransform, "Progress/GoldSpent/Amount");
        _lackToNextTierLabel = Util.FindComponentInChilds<UILabel>(screenTransform, "Progress/GoldSpent/Lack");
        _nextTierLabel = Util.FindComponentInChilds<UILabel>(screenTransform, "Progress/GoldSpent/Target");

        _progressSlider = Util.FindComponentInChilds<UISlider>(screenTransform, "Progress/Bar");
        // The foreground is read at full fill so its scale gives the bar's whole width.
        _progressSlider.sliderValue = 1f;
        _sliderInitialWidth = _progressSlider.foreground.localScale.x;

        _progressPlatesRoot = transform.Find("Progress/HCPlatesContainer");
        _platesPrefab = ResourcesManager.Load<GameObject>("Resources/VIPEventProgressPlate");

        _rewardsListRoot = transform.Find("Rewards/SimpleScroll/List/Items");
        _rewardPrefab = ResourcesManager.Load<GameObject>("Resources/VIPEventRewardTemplate");

        _detailsButton = Util.FindComponentInChilds<UIBaseButton>(screenTransform, "Title/DetailsButton");
        _detailsButton.onClick += HandleOnDetailsButtonClick;

        // The screen starts hidden; Activate shows it.
        gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        var resultTimeSpan = _endDate - DateTime.UtcNow;
        // The timer gets the remaining span every frame, counting down to the end date stored by
        // Activate.
        _bigTimer.SetTimeSpan(resultTimeSpan);
    }

    public void Activate(DateTime endDate)
    {
        _endDate = endDate;
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnEnable()
    {
        var homeScreen = Util.FindComponentInParents<HomeScreen>(gameObject);
        // OnEnable and OnDisable each look up the HomeScreen among the parents, to hide and then
        // restore its extras.
        homeScreen.ShowAdditions(false);
    }

    protected virtual void OnDisable()
    {
        Closed(this);
        var homeScreen = Util.FindComponentInParents<HomeScreen>(gameObject);
        homeScreen.ShowAdditions(true);

        gameObject.SetActive(false);
    }

    private void FillToReward(int totalSpended)
    {
        // The smallest goal above the total; 0 means none found. Past the last goal both labels
        // keep their previous text.
        var currentGoal = _sortedGoals.FirstOrDefault(item => item > totalSpended);

        if (currentGoal != 0)
        {
            // With next goal 500 and a total of 320 the labels read "500)" and "(180".
            _nextTierLabel.text = string.Format("{0})", currentGoal);
            _lackToNextTierLabel.text = string.Format("({0}", currentGoal - totalSpended);
        }
    }

    private void HandleOnDetailsButtonClick()
    {
        VIPEventRulesPopup.Open();
    }
}
