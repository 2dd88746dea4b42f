/*
 * Walks the free video reward popups. A gold reward comes first, then an "earn more" step to
 * grenades, and the claim button opens the shop at the item. A box reward follows, and then the
 * countdown shown while rewards are locked. A second test checks which video network plays a
 * mission reward and which one becomes active afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zenmetor.VideoAds.Providers;

public class FreeRewardTests : MapTest
{
	/// <summary>
	/// Single throws if no CVA popup, or more than one, is open.
	/// </summary>
	static CVAPopup Cva
	{
		get { return MainSingleton.NUI.windowManager.activeWindows.OfType<CVAPopup>().Single(); }
	}

	/// <summary>
	/// Loads a video on the network and taps the main button; the reward is checked straight after
	/// the tap.
	/// </summary>
	static void Watch(VideoAdsProvider network)
	{
		network.LoadVideo();
		Tap(Cva, "All/Button1");
	}

	[Fact]
	public void FreeVideoRewardsAreOfferedGrantedAndSteppedThrough()
	{
		Boot();
		GetFreeRewardPopup free = GetFreeRewardPopup.Open();
		Engine.RunFrame(1f / 30f);
		Tap(free, "All/Button1");
		Assert.Equal(CVAOfferPlacement.GET_FREE, GameStatisticAnalytics.CurrentCVAOfferPlacement);
		Assert.Equal("WATCH VIDEOS FOR FREE CONSUMABLES!", Text(Cva, "All/Message"));
		Assert.Equal("WATCH NOW", Text(Cva, "All/Button1/Label1"));
		// The image scale is kept so the test can show the reward step leaves it unchanged.
		Vector3 girl = Cva.transform.Find("All/GirlImage").localScale;

		// The first video reward is 2 gold: 10 becomes 12.
		Watch(VideoAdsHelper.AdColony);
		Assert.Equal(12, Player.HardCurrency);
		Assert.Equal(UIUtil.ToNGUIString(Const.CURRENCY_2_COLOR) + "YOU'VE EARNED 2 GOLD[-] WATCH MORE TO MORE ITEMS", Text(Cva, "All/Message"));
		Assert.Equal(girl, Cva.transform.Find("All/GirlImage").localScale);
		Assert.Equal("EARN MORE", Text(Cva, "All/Button2/Label1"));
		// "Earn more" switches the offer to grenades. Watching again gives 6 grenades, and Claim
		// opens the shop on the grenades tab.
		Tap(Cva, "All/Button2");
		Assert.Equal("Icons/grenade", Find<ShopItemImage>(Cva, "All/ShopItemImage").itemImage.mainTexture.name);
		Watch(VideoAdsHelper.AdColony);
		Assert.Equal(6, Player.GrenadesAmount);
		Assert.Equal("CLAIM", Text(Cva, "All/Button1/Label1"));
		Tap(Cva, "All/Button1");
		Assert.Equal("GRENADES", Text(MainSingleton.NUI.screen, "SelectedLabel"));

		// Offer-reward mode grants one spin of the free common box and hides the second button.
		CVAPopup.Open().Init(CVAPopup.CVAPopupMode.OfferReward);
		Watch(VideoAdsHelper.AdColony);
		Assert.Equal(1, Player.GetMysteryBoxSpinCount("box_common_free"));
		Assert.Equal("YOU'VE EARNED COMMON BOX", Text(Cva, "All/Message"));
		Assert.False(Cva.transform.Find("All/Button2").gameObject.activeSelf);
		Tap(Cva, "All/Button1");
		Assert.Equal("COMMON BOX", Text(MainSingleton.NUI.screen, "SelectedLabel"));

		// Opening right away again shows a one-to-two-minute countdown with an OKAY button.
		CVAPopup.Open().Init(CVAPopup.CVAPopupMode.OfferReward);
		Assert.Matches("^MORE VIDEOS IN  00:0[12]:[0-5][0-9]$", Text(Cva, "All/Message"));
		Assert.Equal("OKAY", Text(Cva, "All/Button1/Label1"));
		Tap(Cva, "All/Button1");
	}

	[Fact]
	public void AMissionRewardVideoPlaysOnTheFirstReadyNetworkAndTheNextIsPickedAfterIt()
	{
		Boot();
		// Queues a mission reward of 100 soft. Network 1 loads first and becomes active, and
		// network 0 loads after it.
		Player.SetCVAMissionReward("soft", 100, "zone_mission");
		CVAPopup.Open().Init(CVAPopup.CVAPopupMode.OfferReward);
		VideoAdsHelper.Networks[1].LoadVideo();
		Assert.True(Zenmetor.VideoAds.VideoAds.isAvailable);
		Assert.True(VideoAdsHelper.Networks[1].isActive);
		VideoAdsHelper.Networks[0].LoadVideo();
		Tap(Cva, "All/Button1");

		// 500 soft plus the 100 reward gives 600. After the video, network 0 is active and network
		// 1 is not, and one Show uses up availability.
		Assert.Equal(600, Player.SoftCurrency);
		Assert.False(Player.IsCVAMissionRewardAvailable());
		Assert.Equal(AdvertisingPartners.VIDEOADS, VideoAdsHelper.LastAdvertisingPartnerPlayed);
		Assert.True(VideoAdsHelper.Networks[0].isActive);
		Assert.False(VideoAdsHelper.Networks[1].isActive);
		Zenmetor.VideoAds.VideoAds.Show();
		Assert.False(Zenmetor.VideoAds.VideoAds.isAvailable);
	}
}
