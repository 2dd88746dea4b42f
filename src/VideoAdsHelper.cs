using UnityEngine;
using Zenmetor.VideoAds;
using Zenmetor.VideoAds.Providers;

/// <summary>
/// The game's side of the rewarded video ads: AdColony's zone videos and the networks of the
/// VideoAds package (their stand-ins are in stubs/Ads). A free item (CVA) video's reward opens the
/// reward popup; any other video (the bank's) pays its reward in hard currency.
/// </summary>
public static class VideoAdsHelper
{
	public enum RewardType
	{
		HardCurrency,
		CVA
	}

	public static readonly VideoAdsProvider AdColony = new VideoAdsProvider("AdColony", 1);

	/// <summary>
	/// The VideoAds networks, first ready first.
	/// </summary>
	public static readonly VideoAdsProvider[] Networks = { new VideoAdsProvider("Network 1", 5), new VideoAdsProvider("Network 2", 5) };

	private static RewardType _rewardType;

	static VideoAdsHelper()
	{
		VideoAds.Init(Networks);
		VideoAds.onStarted += () => IsInterfaceOpen = true;
		VideoAds.onFinished += () => IsInterfaceOpen = false;
		VideoAds.onReward += OnReward;
		AdColony.onStarted += () => IsInterfaceOpen = true;
		AdColony.onFinished += () => IsInterfaceOpen = false;
		AdColony.onReward += OnReward;
	}

	/// <summary>
	/// Whether a video ad is on screen.
	/// </summary>
	public static bool IsInterfaceOpen
	{
		get; private set;
	}

	/// <summary>
	/// Whether rewarded videos are offered.
	/// </summary>
	public static bool IsTurnedOn
	{
		get { return true; }
	}

	public static AdvertisingPartners LastAdvertisingPartnerPlayed
	{
		get; private set;
	}

	/// <summary>
	/// A video for hard currency.
	/// </summary>
	public static void OpenInterface()
	{
		OpenInterface(RewardType.HardCurrency);
	}

	public static void OpenInterface(RewardType rewardType)
	{
		_rewardType = rewardType;
		LastAdvertisingPartnerPlayed = AdvertisingPartners.VIDEOADS;
		if (!VideoAds.isAvailable)
		{
			Debug.Log("Ads: no video to show");
		}
		VideoAds.Show();
	}

	public static bool IsAdColonyVideoAvailableByZone(string zone)
	{
		return AdColony.isAvailable;
	}

	/// <summary>
	/// A free item video from an AdColony zone.
	/// </summary>
	public static void OpenCVAInterface(string zone)
	{
		_rewardType = RewardType.CVA;
		LastAdvertisingPartnerPlayed = AdvertisingPartners.ADCOLONY;
		if (!AdColony.isAvailable)
		{
			Debug.Log("Ads: no video to show in zone " + zone);
			return;
		}
		AdColony.Show();
	}

	private static void OnReward(uint amount)
	{
		if (_rewardType == RewardType.CVA)
		{
			CVAPopup.Open().Init(CVAPopup.CVAPopupMode.ReceiveReward);
		}
		else
		{
			MainSingleton.PlayerData.AddHardCurrency((int)amount, PlayerData.HCSource.VideoAds, LastAdvertisingPartnerPlayed.ToString(), "AD");
		}
	}
}
