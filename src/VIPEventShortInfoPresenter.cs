/*
 * Keeps a short info view showing how much spending the next goal of the current level still
 * needs. It unsubscribes when the view becomes inactive or when the event completes, and
 * completion also deactivates the view.
 */
using System.Linq;

public class VIPEventShortInfoPresenter
{
	private IVIPEventShortInfoUIView _view;
	private VIPEvent _vipEvent;

	public VIPEventShortInfoPresenter(IVIPEventShortInfoUIView view)
	{
		_view = view;
	}

	public void Connect(VIPEvent vipEvent)
	{
		Disconnect();

		_vipEvent = vipEvent;
		_vipEvent.TotalSpendedChanged += HandleTotalSpendedChanged;
		_vipEvent.Completed += HandleCompleted;

		_view.ActiveChanged += HandleActiveChanged;
		_view.Activate(_vipEvent.endDate);

		HandleTotalSpendedChanged(vipEvent);
	}

	public void Disconnect()
	{
		if (_vipEvent == null)
			return;

		_vipEvent.TotalSpendedChanged -= HandleTotalSpendedChanged;
		_vipEvent.Completed -= HandleCompleted;
		_vipEvent = null;
		_view.ActiveChanged -= HandleActiveChanged;
	}

	private void HandleActiveChanged(IVIPEventShortInfoUIView view)
	{
		// The event has been deactivated - no need to track anything anymore.
		if (!view.Active)
		{
			Disconnect();
		}
	}

	private void HandleTotalSpendedChanged(VIPEvent vipEvent)
	{
		// Example: goals 100, 200 and 300 with 150 spent pick 200, leaving 50. When no goal is
		// above the spent total, the view gets zero for both values.
		var tiersGoals = vipEvent.GetTiersForLevel(vipEvent.currentRewardsLevel).Select(item => item.goal).Where(goal => goal > vipEvent.totalSpended);
		if (tiersGoals.Any())
		{
			int nextGoal = tiersGoals.Min();
			_view.amountToNextLevel = nextGoal - vipEvent.totalSpended;
			_view.nextLevel = nextGoal;
		}
		else
		{
			_view.amountToNextLevel = 0;
			_view.nextLevel = 0;
		}
	}

	private void HandleCompleted(VIPEvent obj)
	{
		_view.Deactivate();
		Disconnect();
	}
}
