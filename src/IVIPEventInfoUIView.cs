using System;
using System.Collections.Generic;

/// <summary>
/// The full view of the current spending event (the event screen).
/// </summary>
public interface IVIPEventInfoUIView
{
	event Action<IVIPEventInfoUIView> Closed;

	bool Active { get; }

	int totalSpended { set; }

	int currentRewardsLevel { set; }

	int startGoal { get; set; }

	IVIPEventTierUIView AddTier(int goal, int level, IEnumerable<VIPEventTierRewardConf> rewardItems);

	void RemoveAllTiers();

	void Activate(DateTime endDate);

	void Deactivate();
}
