/*
 * Builds the candidate VIP events from configuration, chooses the highest-priority available one
 * as the current event, and routes spending, tier rewards and UI requests to it. CheckEvent picks
 * the current event again, starts and subscribes to a newly chosen one and shows its popup, then
 * wires the short info view if that view is hidden. When a tier is reached, its popup and reward
 * saving wait while loading, gameplay, a storyline or an explicit block is active, and
 * ProcessPendingAcquiredTiers replays them later.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class VIPEventsService
{
	public string currentEventID
	{
		get { return _currentVIPEvent != null ? _currentVIPEvent.id : string.Empty; }
	}

	public int currentEventLevel
	{
		// -1 stands for no current event.
		get { return _currentVIPEvent != null ? _currentVIPEvent.currentRewardsLevel : -1; }
	}

	public VIPEventsService(IVIPEventsUIView eventsUIView)
	{
		_eventsUIView = eventsUIView;
		// Requests from the events view carry no short info view, and the handler ignores its
		// argument.
		_eventsUIView.FullInfoRequested += () => HandleFullInfoRequested(null);

		FillPossibleEvents(VIPEventsConfig.LoadInstance().items, VIPEventTiersConfig.LoadInstance().items, VIPEventTierRewardsConfig.LoadInstance().items);
	}

	public void AddSpended(int amount)
	{
		// Spending made while no event is current is dropped and is not credited to any later
		// event.
		if (_currentVIPEvent == null)
			return;

		_currentVIPEvent.AddSpendedAmount(amount);
	}

	public void CheckEvent()
	{
		// The list is in descending priority order, so the first available event wins; Check can
		// also raise Completed on events that are no longer available.
		VIPEvent vipEvent = _prioritySortedPossibleEvents.FirstOrDefault(item => item.Check());
		// Subscriptions and the popup happen only when the current event changes, so a repeated
		// check neither doubles handlers nor repeats the popup; an outranked event drops its
		// handlers, as if it had completed.
		if (_currentVIPEvent != vipEvent && vipEvent != null)
		{
			if (_currentVIPEvent != null)
				HandleCompleted(_currentVIPEvent);
			vipEvent.Start();
			vipEvent.Completed += HandleCompleted;
			vipEvent.TierAcquired += HandleTierAcquired;
			_eventsUIView.ShowEventPopup(vipEvent.bestReward, vipEvent.endDate);
		}
		// Set even when null, so a stretch with no available event clears the current one.
		_currentVIPEvent = vipEvent;

		if (_currentVIPEvent == null)
			return;

		IVIPEventShortInfoUIView shortInfoView = _eventsUIView.GetEventShortInfo();
		// Only a hidden short info view is wired, so repeated CheckEvent calls while it is shown
		// add no extra presenters.
		if (shortInfoView != null && !shortInfoView.Active)
		{
			shortInfoView.ActiveChanged += HandleActiveChanged;

			shortInfoView.Activate(_currentVIPEvent.endDate);

			VIPEventShortInfoPresenter shortInfoPresenter = new VIPEventShortInfoPresenter(shortInfoView);
			shortInfoPresenter.Connect(_currentVIPEvent);
		}
	}

	public void BlockRewardsPopups(bool state)
	{
		_popupsBlocked = state;
		if (!state)
		{
			ProcessPendingAcquiredTiers();
		}
	}

	public bool ProcessPendingAcquiredTiers()
	{
		bool tiersProcessed = _pendingAcquiredTiers.Count > 0;

		foreach (var tier in _pendingAcquiredTiers)
		{
			OnTierAcquired(tier);
		}

		// Cleared only after the loop, since changing a list inside foreach throws.
		_pendingAcquiredTiers.Clear();

		return tiersProcessed;
	}

	private void HandleTierAcquired(VIPEventTier tier)
	{
		// Tiers reached during loading, gameplay, a storyline or a block are queued and shown
		// later in the order they were reached.
		bool wait = SingletonSpawningMonoBehaviour<Loading>.Exists || LevelRoot.IsGameplayStarted || Storyline.active || _popupsBlocked;
		if (wait)
		{
			_pendingAcquiredTiers.Add(tier);
		}
		else
		{
			OnTierAcquired(tier);
		}
	}

	private void OnTierAcquired(VIPEventTier tier)
	{
		_eventsUIView.ShowRewardPopup(tier.goal, tier.rewards.Select(item => (IReward)item));

		VIPEventTierRewardConf firstReward = null;
		// The analytics id comes from the first reward's tierID, and a tier without rewards
		// reports an empty id.
		if (tier.rewards != null && tier.rewards.Count() > 0)
		{
			firstReward = tier.rewards.ElementAt(0);
		}
		string tierID = firstReward != null ? firstReward.tierID : string.Empty;
		string sinkGuid = Utils.CreateSinkGUID(tierID);
		string uniqueID = tierID;

		const string ITEM_TYPE = "REWARD";
		const string FLOW_TYPE = "TS";
		const string ITEM_CURRENCY = "REWARD";

		Utils.SetSinkGUID(uniqueID, sinkGuid);
		GameAnalytics.ReceiveItem(uniqueID, ITEM_TYPE, uniqueID, Utils.GetCurrencyAnalyticsName(Utils.HardCurrencyName()), 0, 1, GameStatisticAnalytics.LastRegionNumberInProgress.ToString(), FLOW_TYPE, ITEM_CURRENCY);

		// Every reward shares the tier's sink GUID before it is saved.
		foreach (var reward in tier.rewards)
		{
			Utils.SetSinkGUID(reward.rewardId, sinkGuid);
			RewardHelper.SaveReward(reward);
		}
	}

	private void HandleCompleted(VIPEvent vipEvent)
	{
		vipEvent.Completed -= HandleCompleted;
		vipEvent.TierAcquired -= HandleTierAcquired;
	}

	private void HandleActiveChanged(IVIPEventShortInfoUIView shortInfoView)
	{
		// FullInfoRequested stays hooked while the view is shown; on hide both handlers are
		// removed, so the next CheckEvent can wire the view again.
		if (shortInfoView.Active)
		{
			shortInfoView.FullInfoRequested += HandleFullInfoRequested;
		}
		else
		{
			shortInfoView.FullInfoRequested -= HandleFullInfoRequested;
			shortInfoView.ActiveChanged -= HandleActiveChanged;
		}
	}

	private void HandleFullInfoRequested(IVIPEventShortInfoUIView shortInfoView)
	{
		if (_currentVIPEvent == null)
			return;

		IVIPEventInfoUIView infoView = _eventsUIView.GetEventInfo();
		if (infoView != null)
		{
			// A second request while the info view is open closes it instead.
			if (infoView.Active)
			{
				infoView.Deactivate();
			}
			else
			{
				infoView.Activate(_currentVIPEvent.endDate);

				// A new presenter is made for each opening, and it disconnects itself when the
				// view closes.
				VIPEventPresenter eventPresenter = new VIPEventPresenter(infoView);
				eventPresenter.Connect(_currentVIPEvent);
			}
		}
	}

	private void FillPossibleEvents(IEnumerable<VIPEventConf> vipEvents, IEnumerable<VIPEventTierConf> vipEventTiers, IEnumerable<VIPEventTierRewardConf> vipEventTierRewards)
	{
		_prioritySortedPossibleEvents.Clear();

		var eventsWithPriurityDictionary = new Dictionary<VIPEvent, int>();
		var now = DateTime.UtcNow;
		foreach (var config in vipEvents)
		{
			// Mission events are kept whatever their date, while timed events whose window has
			// already ended are left out.
			if (config.afterMission)
			{
				var tiers = vipEventTiers.Where(item => item.tiersSetID == config.tiersSetID);
				eventsWithPriurityDictionary.Add(new MissionVIPEvent(config.id, config.durationHours, config.availableAfter, InitTiers(tiers, vipEventTierRewards)), config.priority);
			}
			else if (config.startDate.AddHours(config.durationHours) >= now)
			{
				var tiers = vipEventTiers.Where(item => item.tiersSetID == config.tiersSetID);
				eventsWithPriurityDictionary.Add(new TimedVIPEvent(config.id, config.startDate, config.durationHours, config.availableAfter, InitTiers(tiers, vipEventTierRewards)), config.priority);
			}
		}

		_prioritySortedPossibleEvents.Capacity = eventsWithPriurityDictionary.Count;

		foreach (var item in eventsWithPriurityDictionary)
		{
			var vipEvent = item.Key;
			var priority = item.Value;

			int insertIndex = 0;
			// Each event is inserted after every event of equal or higher priority, which keeps
			// the list in descending order, with ties in dictionary order. Example: priorities 5,
			// 9, 5 become 9, 5, 5.
			while (insertIndex < _prioritySortedPossibleEvents.Count && eventsWithPriurityDictionary[_prioritySortedPossibleEvents[insertIndex]] >= priority)
			{
				++insertIndex;
			}
			_prioritySortedPossibleEvents.Insert(insertIndex, vipEvent);
		}
	}

	private Dictionary<int, List<VIPEventTier>> InitTiers(IEnumerable<VIPEventTierConf> tiers, IEnumerable<VIPEventTierRewardConf> vipEventTierRewards)
	{
		var result = new Dictionary<int, List<VIPEventTier>>();

		foreach (var tier in tiers)
		{
			List<VIPEventTier> tiersPerLevel;
			// Tiers are grouped by level in config order, and each gets only the rewards whose
			// tierID matches its id, copied into an array.
			if (!result.TryGetValue(tier.level, out tiersPerLevel))
			{
				tiersPerLevel = new List<VIPEventTier>();
				result.Add(tier.level, tiersPerLevel);
			}

			tiersPerLevel.Add(new VIPEventTier(tier.goal, vipEventTierRewards.Where(item => item.tierID == tier.id).ToArray()));
		}

		return result;
	}

	private bool _popupsBlocked;
	private IVIPEventsUIView _eventsUIView;
	private VIPEvent _currentVIPEvent;
	private List<VIPEvent> _prioritySortedPossibleEvents = new List<VIPEvent>();
	private List<VIPEventTier> _pendingAcquiredTiers = new List<VIPEventTier>();
}
