/*
 * Tracks a player's spending during a VIP event and the reward tiers, grouped into numbered
 * levels, that this spending unlocks. The spent total is stored under a per-id key and re-read in
 * the constructor, which also marks tiers already reached as acquired. AddSpendedAmount saves the
 * new total, raises TierAcquired for each newly reached tier, moves the current level and then
 * notifies listeners. Subclasses supply the start date and extra availability rules.
 */
using Zenmetor.RuntimeDataProtection;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class VIPEvent
{
	public event Action<VIPEvent> CurrentRewardsLevelChanged = delegate { };
	public event Action<VIPEvent> TotalSpendedChanged = delegate { };
	public event Action<VIPEvent> Completed = delegate { };
	public event Action<VIPEventTier> TierAcquired = delegate { };

	private readonly string _spendedAmountPath;

	private Encrypted<int> _totalSpended = new Encrypted<int>(0);
	private readonly Dictionary<int, List<VIPEventTier>> _tiersPerLevel = new Dictionary<int, List<VIPEventTier>>();
	private int _duratioHours;
	private string _availableAfterMission;
	private bool _isRunning;

	public VIPEvent(string id, int durationHours, string availableAfterMission,
		Dictionary<int, List<VIPEventTier>> tiersPerLevel)
	{
		this.id = id;
		_spendedAmountPath = string.Format("VIPEvent.{0}.Spended", id);
		_totalSpended = StorageHelper.ReadInt(_spendedAmountPath);
		_duratioHours = durationHours;
		_availableAfterMission = availableAfterMission;
		_tiersPerLevel = tiersPerLevel;
		currentRewardsLevel = GetCurrentRewardsLevel();

		foreach (var tier in _tiersPerLevel.SelectMany(item => item.Value))
		{
			tier.Initialize(_totalSpended);
		}
	}

	public string id { get; private set; }

	public int totalSpended
	{
		get { return _totalSpended; }
	}

	public int currentRewardsLevel { get; private set; }

	public IEnumerable<int> rewardsLevels
	{
		get { return _tiersPerLevel.Keys.ToArray(); }
	}

	public DateTime endDate
	{
		get { return GetStartDate().AddHours(_duratioHours); }
	}

	public IReward bestReward
	{
		get
		{
			IEnumerable<VIPEventTierRewardConf> rewards = _tiersPerLevel[currentRewardsLevel]
				.SelectMany(item => item.rewards);

			var exclusiveReward = rewards.LastOrDefault(reward => reward.exclusive);

			// Prefers the last exclusive reward of the current level, otherwise its last reward;
			// Last throws if the level has no rewards at all.
			return exclusiveReward ?? rewards.Last();
		}
	}

	public void AddSpendedAmount(int amount)
	{
		// Negative amounts lower the total, but the clamp keeps it at zero or above.
		_totalSpended = Mathf.Clamp(_totalSpended + amount, 0, int.MaxValue);

		StorageManagerCached.WriteCached(_spendedAmountPath, _totalSpended.Get());
		StorageManagerCached.Flush();

		// Only levels whose key is at least the current level are scanned, and acquired tiers are
		// skipped, so each tier raises TierAcquired once.
		var tiersToCheck = _tiersPerLevel.Where(item => item.Key >= currentRewardsLevel).SelectMany(item => item.Value);

		foreach (var tier in tiersToCheck)
		{
			if (tier.acquired)
				continue;

			if (tier.CheckAcquired(_totalSpended))
			{
				TierAcquired(tier);
			}
		}

		int newRewardsLevel = GetCurrentRewardsLevel();
		if (newRewardsLevel != currentRewardsLevel)
		{
			currentRewardsLevel = newRewardsLevel;
			CurrentRewardsLevelChanged(this);
		}

		TotalSpendedChanged(this);
	}

	public void Start()
	{
		_isRunning = true;
		Started();
	}

	public bool Check()
	{
		bool available = InternalCheck();
		// Completed fires only for an event started in this session, and again on every Check
		// while it stays unavailable.
		if (_isRunning && !available)
		{
			Completed(this);
		}
		return available;
	}

	public IEnumerable<VIPEventTier> GetTiersForLevel(int level)
	{
		return _tiersPerLevel[level];
	}

	protected abstract DateTime GetStartDate();

	protected virtual bool InternalCheck()
	{
		return string.IsNullOrEmpty(_availableAfterMission) || MainSingleton.LevelProgression.IsMissionPassed(_availableAfterMission);
	}

	protected bool CheckDate(DateTime startDate)
	{
		DateTime now = DateTime.UtcNow;
		return now >= startDate && now <= startDate.AddHours(_duratioHours);
	}

	protected virtual void Started()
	{
	}

	private int GetCurrentRewardsLevel()
	{
		// Returns the first level, in dictionary enumeration order, that still has an unmet goal,
		// or the highest key once every goal is met. Example: level 1 with goals 100 and 200,
		// level 2 with goal 500, and 250 spent give level 2.
		foreach (var tiersPerLevel in _tiersPerLevel)
		{
			if (tiersPerLevel.Value.Any(item => item.goal > _totalSpended))
			{
				return tiersPerLevel.Key;
			}
		}

		return _tiersPerLevel.Keys.Max();
	}
}
