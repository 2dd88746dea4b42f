/*
 * Checks timed reward offers stored in the save. The free video reward cycles and locks for two
 * minutes. Mission video rewards lock per use and hit a daily limit after three. A weapon offer is
 * triggered by a mission result, runs an hour and expires. Back-dating stored times, then flushing
 * and restarting, stands in for waiting.
 */
using System;
using Xunit;

public class RewardOfferTests : GameTest
{
	[Fact]
	public void FreeVideoRewardsCycleLockAndGrowWithTheSuitBonus()
	{
		Boot();
		// The cycle starts on a 2-gold reward.
		Assert.True(Player.IsCVARewardAvailable());
		Assert.Equal("hard", Player.GetCVARewardId());
		Assert.Equal("2 GOLD", Player.GetCVARewardName());

		// Three steps reach a soft reward and lock the cycle for about 120 seconds.
		Player.NextCVA();
		Player.NextCVA();
		Player.NextCVA();
		Assert.Equal("soft", Player.GetCVARewardId());
		Assert.False(Player.IsCVARewardAvailable());
		Assert.True(Player.IsCVALocked());
		Assert.InRange(Player.GetCVALockTimeLeftSec(), 119, 120);
		// The ranger head suit bonus makes the soft reward amount 360.
		Item<SuitShopItem>("suit_ranger_head").Give();
		Assert.Equal(360, Player.GetCVARewardAmount());

		// Back-dating the unlock time by a second, then flushing and restarting, removes the lock.
		// The next step is hard again.
		StorageManagerCached.WriteCached("Player.CVAUT", DateTime.Now.AddSeconds(-1).Ticks);
		StorageManagerCached.Flush();
		Restart();
		Assert.False(Player.IsCVALocked());
		Assert.Equal(0, Player.GetCVALockTimeLeftSec());
		Player.NextCVA();
		Assert.Equal("hard", Player.GetCVARewardId());
	}

	[Fact]
	public void MissionVideoRewardsLockAfterTheDailyLimit()
	{
		Boot();
		PlayerHelper.Config.CVADelay = 60;
		Assert.False(Player.IsCVAMissionLocked());
		// Each mission reward locks further ones and increments CVAMC. With the ranger head, 100
		// soft grows to 120.
		Player.SetCVAMissionReward("soft", 100, "zone_mission");
		Assert.True(Player.IsCVAMissionLocked());
		Assert.Equal(1, StorageHelper.ReadInt("Player.CVAMC"));
		Item<SuitShopItem>("suit_ranger_head").Give();
		Assert.Equal(120, Player.GetCVAMissionRewardAmount());
		Assert.Equal("zone_mission", Player.GetCVAMissionAdZone());

		Player.SetCVAMissionReward("soft", 100, "zone_mission");
		Player.SetCVAMissionReward("hard", 1, "zone_mission");
		// After three rewards, CVAMDT holds a daily lock about 24 hours ahead.
		Assert.Equal(3, StorageHelper.ReadInt("Player.CVAMC"));
		long lockedTill = StorageHelper.ReadLong("Player.CVAMDT");
		Assert.InRange(new TimeSpan(lockedTill - DateTime.Now.Ticks).TotalHours, 23.9, 24.0);

		// Clearing the short lock leaves the daily lock in force. Back-dating the daily lock frees
		// it, and the next reward resets the count to 1.
		StorageManagerCached.WriteCached("Player.CVAMUT", 0L);
		Assert.True(Player.IsCVAMissionLocked());
		StorageManagerCached.WriteCached("Player.CVAMDT", DateTime.Now.AddMinutes(-1).Ticks);
		Assert.False(Player.IsCVAMissionLocked());
		Player.SetCVAMissionReward("soft", 50, "zone_mission");
		Assert.Equal(1, StorageHelper.ReadInt("Player.CVAMC"));

		// Spending marks the reward used for that mission.
		Player.SpendCVAMission("r1_story_rifle_1");
		Assert.True(Player.IsCVAMissionSpent("r1_story_rifle_1"));
	}

	[Fact]
	public void AWeaponOfferStartsOnAMissionResultRunsItsTimeAndExpires()
	{
		Boot();
		// Completing r1_story_mg_1 activates nothing. Completing r1_story_rifle_1 activates
		// offer_kar at 30 percent off for 3600 seconds.
		Player.TryActivateOffer("r1_story_mg_1", MissionCondition.COMPLETE);
		Assert.Equal(string.Empty, Player.LastOfferId);

		Player.TryActivateOffer("r1_story_rifle_1", MissionCondition.COMPLETE);
		Assert.Equal("offer_kar", Player.LastOfferId);
		Player.ProcessOffers();
		int secondsLeft;
		OfferData offer = Player.GetActiveOffer("rifle_kar98", out secondsLeft);
		Assert.Equal("offer_kar", offer.id);
		Assert.Equal(30, offer.discount);
		Assert.InRange(secondsLeft, 3599, 3600);
		Assert.InRange(Player.LastOfferTimeLeftSec, 3599, 3600);

		// Moves every stored offer time two hours back so the offer has expired after the restart.
		// Completing the mission again does not reactivate it.
		XmlDictionary<int, long> active = StorageHelper.ReadXml<XmlDictionary<int, long>>("Player.ActiveOffers", null);
		foreach (int key in new System.Collections.Generic.List<int>(active.Keys))
		{
			active[key] = DateTime.Now.AddHours(-2).Ticks;
		}
		StorageManagerCached.WriteCached("Player.ActiveOffers", active);
		StorageManagerCached.Flush();
		Restart();
		Player.ProcessOffers();
		Assert.Null(Player.GetActiveOffer("rifle_kar98"));
		Player.TryActivateOffer("r1_story_rifle_1", MissionCondition.COMPLETE);
		Assert.Null(Player.GetActiveOffer("rifle_kar98"));

		// A failed result activates offer_flamer, which has no time left and is not active after
		// processing.
		Player.TryActivateOffer("r1_story_rifle_1", MissionCondition.FAIL);
		Assert.Equal("offer_flamer", Player.LastOfferId);
		Assert.Equal(0, Player.LastOfferTimeLeftSec);
		Player.ProcessOffers();
		Assert.Null(Player.GetActiveOffer("flamer_m2"));
	}

	[Fact]
	public void AnOfferMovesToItsSecondItemOnceTheFirstIsBought()
	{
		Boot();
		// Buying the Kar98 moves the offer on to rifle_sniper at 20 percent off for 1800 seconds.
		// Deactivating it clears the offer.
		Player.TryActivateOffer("r1_story_rifle_1", MissionCondition.COMPLETE);
		Item<WeaponShopItem>("rifle_kar98").Give();

		Assert.Equal("rifle_sniper", Player.LastOfferData.itemId);
		Assert.Equal(20, Player.LastOfferData.discount);
		Assert.Equal(1800, Player.LastOfferData.time);
		Player.DeactivateOfferForItem("rifle_sniper");
		Assert.Null(Player.GetActiveOffer("rifle_sniper"));
	}
}
