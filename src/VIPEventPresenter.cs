/*
 * Fills the full event info view with every tier up to the event's current level and keeps the
 * spent total in step. Connect drops any previous event, subscribes and redraws at once.
 * Disconnect, which also runs when the view closes, unsubscribes and clears the tier list.
 * Completion deactivates the view.
 */
using System.Linq;

public class VIPEventPresenter
{
	private IVIPEventInfoUIView _view;
	private VIPEvent _vipEvent;

	public VIPEventPresenter(IVIPEventInfoUIView view)
	{
		_view = view;
		view.Closed += HandleClosed;
	}

	public void Connect(VIPEvent vipEvent)
	{
		Disconnect();

		_vipEvent = vipEvent;
		if (_vipEvent == null)
			return;

		_vipEvent.CurrentRewardsLevelChanged += HandleCurrentRewardsLevelChanged;
		_vipEvent.TotalSpendedChanged += HandleTotalSpendedChanged;
		_vipEvent.Completed += HandleCompleted;

		HandleCurrentRewardsLevelChanged(_vipEvent);
		HandleTotalSpendedChanged(_vipEvent);
	}

	public void Disconnect()
	{
		if (_vipEvent == null)
			return;

		_vipEvent.CurrentRewardsLevelChanged -= HandleCurrentRewardsLevelChanged;
		_vipEvent.TotalSpendedChanged -= HandleTotalSpendedChanged;
		_vipEvent.Completed -= HandleCompleted;
		_vipEvent = null;

		_view.RemoveAllTiers();
	}

	private void HandleClosed(IVIPEventInfoUIView view)
	{
		Disconnect();
	}

	private void HandleTotalSpendedChanged(VIPEvent vipEvent)
	{
		_view.totalSpended = vipEvent.totalSpended;
	}

	private void HandleCurrentRewardsLevelChanged(VIPEvent vipEvent)
	{
		_view.RemoveAllTiers();

		_view.currentRewardsLevel = vipEvent.currentRewardsLevel;
		// The first level's progress starts at zero, and later levels start from the last goal of
		// the previous level. Example: current level 2 and level 1's last goal 200 give startGoal
		// 200.
		_view.startGoal = 0;

		var rewardsLevels = vipEvent.rewardsLevels;
		int currentRewardsLevel = vipEvent.currentRewardsLevel;
		if (vipEvent.currentRewardsLevel != rewardsLevels.First())
		{
			// First and Last here follow the order of rewardsLevels, not numeric order.
			var prevRewardsLevel = rewardsLevels.Last(item => item < currentRewardsLevel);
			_view.startGoal = vipEvent.GetTiersForLevel(prevRewardsLevel).Last().goal;
		}

		foreach (int level in rewardsLevels.Where(item => item <= vipEvent.currentRewardsLevel))
		{
			var tiers = vipEvent.GetTiersForLevel(level);

			foreach (var tier in tiers)
			{
				var tierView = _view.AddTier(tier.goal, level, tier.rewards);
				if (tierView == null)
					continue;

				// Each tier view gets its own presenter, which unhooks itself when that view
				// closes.
				var tierPresenter = new VIPEventTierUIPresenter(tierView);
				tierPresenter.Connect(tier);
			}
		}
	}

	private void HandleCompleted(VIPEvent vipEvent)
	{
		_view.Deactivate();
	}
}
