/*
 * One reward tier: a spending goal, its rewards, and a flag that is set once the goal is reached.
 */
using System;
using System.Collections.Generic;

public class VIPEventTier
{
	public event Action<VIPEventTier> AcquiredChanged = delegate { };

	public VIPEventTier(int goal, IEnumerable<VIPEventTierRewardConf> rewards)
	{
		this.goal = goal;
		this.rewards = rewards;
	}

	public bool acquired { get; private set; }

	public int goal { get; private set; }

	public IEnumerable<VIPEventTierRewardConf> rewards { get; private set; }

	public void Initialize(int totalAmountSpended)
	{
		// Sets the flag silently from stored spending, so reloading raises no AcquiredChanged.
		acquired = totalAmountSpended >= goal;
	}

	public bool CheckAcquired(int totalAmountSpended)
	{
		// Raises the event and returns true only on the first call that reaches the goal.
		if (!acquired && totalAmountSpended >= goal)
		{
			acquired = true;
			AcquiredChanged(this);
			return true;
		}

		return false;
	}
}
