/*
 * Checks shop items against the booted game's player: second-price weapon purchases, pack contents
 * and offer prices, pack overrides and the time-offer lists. Each test calls Boot first, then
 * reads items by id through Item and checks balances and inventory after each step. A purchase
 * that cannot go through leaves the item unbought and opens a popup, whose type is read from the
 * last active window.
 */
using System.Linq;
using Xunit;

public class ShopItemTests : GameTest
{
	[Fact]
	public void AWeaponForItsSecondPriceNeedsTheMoneyAndItsRegion()
	{
		Boot();
		WeaponShopItem kar = Item<WeaponShopItem>("rifle_kar98");
		// Without enough hard currency the purchase is refused, and a bank popup is the last
		// active window.
		kar.PurchaseForSecondPrice();
		Assert.False(kar.IsBought());
		Assert.IsType<BankPopup>(MainSingleton.NUI.windowManager.activeWindows.Last());

		Player.AddHardCurrency(10, PlayerData.HCSource.IAP);
		kar.PurchaseForSecondPrice();
		Assert.True(kar.IsBought());
		Assert.Equal(5, Player.HardCurrency);

		WeaponShopItem sniper = Item<WeaponShopItem>("rifle_sniper");
		sniper.PurchaseForSecondPrice();
		Assert.False(sniper.IsBought());
		// The sniper rifle is refused with a restriction popup until the player's region is set to
		// 1; after that, adding 1600 soft currency and buying leaves 100.
		Assert.IsType<PurchaseRestrictionPopup>(MainSingleton.NUI.windowManager.activeWindows.Last());
		Player.CurrentRegion = 1;
		Player.AddSoftCurrency(1600, PlayerData.SCSource.Other);
		sniper.PurchaseForSecondPrice();
		Assert.True(sniper.IsBought());
		Assert.Equal(100, Player.SoftCurrency);
	}

	[Fact]
	public void PacksGiveEveryPartAndShowTheirOfferPrices()
	{
		Boot();
		PackShopItem starter = Item<PackShopItem>("pack_starter");
		// Parts are compared as an ordered sequence, so their order is checked too.
		Assert.Equal(new[] { "pack_starter_kar", "pack_starter_hc", "pack_starter_grenades" }, starter.Parts.Select(p => p.id));
		Assert.False(starter.IsPurchased());

		// Give grants every part without charging, and afterwards the pack itself counts as
		// purchased.
		starter.Give();
		Assert.Equal(20, Player.HardCurrency);
		Assert.Equal(3 + 6, Player.GrenadesAmount);
		Assert.True(Item<WeaponShopItem>("rifle_kar98").IsBought());
		Assert.True(starter.IsPurchased());
		Item<PackShopItem>("pack_ranger").Give();
		Assert.True(Player.IsOwned(Item<SuitShopItem>("suit_ranger_helmet")));
		Item<ReviveShopItem>("revive_1").Give();
		Assert.Equal(2, Player.RevivesAmount);
		Assert.Equal("REVIVE X1", Item<ReviveShopItem>("revive_1").name);

		// The discount is a whole percent of the old price: (9 - 5) / 9 = 0.444 gives 44, and for
		// the veteran pack (2500 - 2000) / 2500 gives 20.
		Assert.Equal(5, starter.GetPriceTO(false));
		Assert.Equal(9, starter.GetOldPriceTO(false));
		Assert.Equal(44, starter.GetDiscountTO(false));
		Assert.Equal("hard", starter.GetCurrencyTO(false));
		PackShopItem veteran = Item<PackShopItem>("pack_veteran");
		Assert.Equal(2000, veteran.GetPriceTO(true));
		Assert.Equal(2500, veteran.GetOldPriceTO(true));
		Assert.Equal(20, veteran.GetDiscountTO(true));
		Assert.True(veteran.IsOnSale());
	}

	[Fact]
	public void OverridingAPackDropsItsCachedParts()
	{
		Boot();
		PackShopItem copy = (PackShopItem)Item<PackShopItem>("pack_starter").Clone();
		// Reading Parts here fills the copy with the starter's three parts, so the check after
		// Override shows they are not kept.
		Assert.Equal(3, copy.Parts.Count);

		// Override writes the veteran pack's data into the copy, including its id.
		Item<PackShopItem>("pack_veteran").Override(copy);

		Assert.Equal("pack_veteran", copy.id);
		Assert.Equal(new[] { "pack_veteran_sc", "pack_veteran_flamer" }, copy.Parts.Select(p => p.id));
	}

	[Fact]
	public void PackTimeOffersFollowTheCampaignAndAreSpentOnce()
	{
		Boot();
		TimeOffersManager offers = MainSingleton.ShopData.TimeOffersManager;
		// There is no one-time offer until the mission r1_story_rifle_1 is passed.
		Assert.Null(offers.TryGetNextOTOPacks());
		MainSingleton.LevelProgression.AddLevelToList("r1_story_rifle_1");

		Assert.Equal(new[] { "pack_starter" }, offers.TryGetNextOTOPacks().Select(p => p.id));
		// OTOPacksForMission lists both of the mission's packs, while TryGetNextOTOPacks returned
		// only the starter.
		Assert.Equal(new[] { "pack_ranger", "pack_starter" }, offers.OTOPacksForMission("r1_story_rifle_1").Select(p => p.id));
		// Once the player spends the mission's packs, there is no next offer.
		Player.SpendOTOPacks("r1_story_rifle_1");
		Assert.Null(offers.TryGetNextOTOPacks());

		Assert.Equal(new[] { "pack_veteran" }, offers.TryGetLTOPacks().Select(p => p.id));
		// Limited-time packs are spent once in the same way, after which null is returned.
		offers.SpendLTOPacks(offers.TryGetLTOPacks());
		Assert.Null(offers.TryGetLTOPacks());
	}
}
