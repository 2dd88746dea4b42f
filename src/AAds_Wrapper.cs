using System.Collections;

/// <summary>
/// The game's side of the ads services: rewards they pay are granted to the player.
/// </summary>
public class AAds_Wrapper
{
	private static AAds_Wrapper _instance;

	public static AAds_Wrapper Instance
	{
		get { return _instance ?? (_instance = new AAds_Wrapper()); }
	}

	/// <summary>
	/// Grants the reward on the next frame, as coming from the given sources.
	/// </summary>
	public IEnumerator DelayedRewarding(RewardObject reward, PlayerData.HCSource hcSource, PlayerData.SCSource scSource)
	{
		yield return null;
		if (reward.RewardType == RewardType.HC)
		{
			MainSingleton.PlayerData.AddHardCurrency(reward.BaseRewardAmount, hcSource);
		}
		else if (reward.RewardType == RewardType.SC)
		{
			MainSingleton.PlayerData.AddSoftCurrency(reward.BaseRewardAmount, scSource);
		}
	}

	/// <summary>
	/// Set when the player taps a button that leads to a video or an offer wall.
	/// </summary>
	public bool WatchVideoButtonPressed;

	/// <summary>
	/// Shows a free item video of the zone.
	/// </summary>
	public void ShowVideoAd(string zone)
	{
		VideoAdsHelper.OpenCVAInterface(zone);
	}

	/// <summary>
	/// Opens the offer wall for free hard currency.
	/// </summary>
	public void LaunchFreeCredits()
	{
		TrialPayManager.GetFreeGold();
	}
}
