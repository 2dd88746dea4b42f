using System;

/// <summary>
/// Missions cost energy, which comes back one point a period (the config's, shortened by the suit's
/// regeneration bonus in seconds) up to the maximum. The next point's time is saved under
/// "Player.EnergyRegenTime"; a new player starts full.
/// </summary>
public class EnergyManager
{
	private const string REGEN_TIME_KEY = "Player.EnergyRegenTime";

	public EnergyManager()
	{
		if (StorageManagerCached.Read<int>("Player.Energy") == null)
		{
			RestoreEnergy();
		}
	}

	public bool TurnOnEnergy
	{
		get { return PlayerHelper.Config.TurnOnEnergy; }
	}

	private TimeSpan Period
	{
		get { return TimeSpan.FromSeconds(Math.Max(1, PlayerHelper.Config.EnergyRegenSeconds - MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.ENERGY_REGEN_PERIOD))); }
	}

	/// <summary>
	/// The countdown to the next point, or null when energy is full.
	/// </summary>
	public ServerTimer Timer
	{
		get
		{
			Update();
			long next = StorageHelper.ReadLong(REGEN_TIME_KEY, 0);
			return next == 0 ? null : new ServerTimer(new DateTime(next));
		}
	}

	public bool IsEnoughEnergy(int energy)
	{
		return !TurnOnEnergy || MainSingleton.PlayerData.EnergySum >= energy;
	}

	public void SpendEnergy(MissionData missionData)
	{
		if (TurnOnEnergy)
		{
			MainSingleton.PlayerData.SpendEnergy(missionData.energyCost);
			Update();
		}
	}

	/// <summary>
	/// Fills the base energy up to the maximum.
	/// </summary>
	public void RestoreEnergy()
	{
		MainSingleton.PlayerData.AddEnergy(PlayerHelper.EnergyMax - MainSingleton.PlayerData.EnergyBase, false);
		Update();
	}

	/// <summary>
	/// Gives the points whose time has come, and starts or stops the countdown.
	/// </summary>
	public void Update()
	{
		PlayerData player = MainSingleton.PlayerData;
		DateTime now = ServerTimeHelper.GetCurrentLocalTime();
		long next = StorageHelper.ReadLong(REGEN_TIME_KEY, 0);
		if (player.EnergyBase >= PlayerHelper.EnergyMax)
		{
			if (next != 0)
			{
				StorageManagerCached.WriteCached(REGEN_TIME_KEY, 0L);
			}
			return;
		}
		if (next == 0)
		{
			StorageManagerCached.WriteCached(REGEN_TIME_KEY, (now + Period).Ticks);
			return;
		}
		int points = 0;
		DateTime nextTime = new DateTime(next);
		while (nextTime <= now && player.EnergyBase + points < PlayerHelper.EnergyMax)
		{
			points++;
			nextTime += Period;
		}
		if (points > 0)
		{
			StorageManagerCached.WriteCached(REGEN_TIME_KEY, player.EnergyBase + points >= PlayerHelper.EnergyMax ? 0L : nextTime.Ticks);
			player.AddEnergy(points, false);
		}
	}
}
