/*
 * Checks the player profile. A new profile takes its starting values from config and survives a
 * restart. Currency changes raise their change events, and only the hard currency actually removed
 * is reported as spent. Consumable counts change, raise their events and persist. Energy above the
 * maximum goes to an extra pool that is spent first.
 */
using System.Collections.Generic;
using Xunit;

public class ProfileTests : GameTest
{
	[Fact]
	public void ANewProfileTakesTheConfigDefaultsAndAChangeSurvivesARestart()
	{
		Boot();
		Assert.Equal(500, Player.SoftCurrency);
		Assert.Equal(10, Player.HardCurrency);
		Assert.Equal(3, Player.GrenadesAmount);
		Assert.Equal(1, Player.AirStrikeAmount);
		PlayerWeaponData rifle = Player.GetWeaponDataForType(WeaponType.RIFLE);
		Assert.Equal("rifle_m1", rifle.Id);
		Assert.True(rifle.Purchased && rifle.Equiped);
		Assert.Null(Player.GetWeaponDataForType(WeaponType.FLAMETHROWER));
		Assert.Equal("suit_basic_chest", Player.EquippedChest.id);
		Assert.Equal("suit_basic", Player.EquippedOutfit.id);

		// 500 + 100 soft gives 600, and that, the grenade count and the player id must survive the
		// restart.
		Player.AddSoftCurrency(100, PlayerData.SCSource.Other);
		Player.GrenadesAmount = 7;
		Player.SetZenmetorOnPlayerId("player-42");
		Restart();

		Assert.Equal(600, Player.SoftCurrency);
		Assert.Equal(7, Player.GrenadesAmount);
		Assert.Equal("player-42", Player.ZenmetorOnPlayerId);
		Assert.True(Player.GetWeaponDataForType(WeaponType.RIFLE).Purchased);
	}

	[Fact]
	public void CurrenciesChangeReportTheChangeAndTheRealHardCurrencySpend()
	{
		Boot();
		int changes = 0;
		List<int> spent = new List<int>();
		// changes counts every currency change; spent receives each hard currency amount actually
		// taken.
		Player.AddCurrencyChangedDelegate(() => changes++);
		Player.HardCurrencySpended += spent.Add;

		// Hard 10 + 5 = 15, gems 3, soft 500 - 200 = 300. A currency named "tokens" yields -1.
		Player.AddHardCurrency(5, PlayerData.HCSource.IAP);
		Player.AddGemsCurrency(3, PlayerData.GCSource.Other);
		Player.ReduceSoftCurrency(200);
		Assert.True(Player.IsEnoughMoney("hard", 15));
		Assert.False(Player.IsEnoughMoney("hard", 16));
		Assert.Equal(-1, Player.MoneyDelta("tokens", 1));
		Player.ReduceHardCurrency(4);
		// Taking 4 leaves 11, so taking 20 empties it and reports 11. Soft 300 minus 1000 ends at
		// 0. That makes six calls and six change events.
		Player.ReduceHardCurrency(20);
		Player.ReduceSoftCurrency(1000);

		Assert.Equal(0, Player.HardCurrency);
		Assert.Equal(0, Player.SoftCurrency);
		Assert.Equal(3, Player.GemsCurrency);
		Assert.Equal(new[] { 4, 11 }, spent);
		Assert.Equal(6, changes);
	}

	[Fact]
	public void ConsumablesChangeRaiseTheirEventsAndAreSaved()
	{
		Boot();
		Dictionary<PlayerData.AmountType, int> raised = new Dictionary<PlayerData.AmountType, int>();
		foreach (PlayerData.AmountType type in new[] { PlayerData.AmountType.GRENADE, PlayerData.AmountType.MEDKIT, PlayerData.AmountType.REVIVE, PlayerData.AmountType.CAMPAIGN_UNLOCK, PlayerData.AmountType.DAMAGE_BOOST, PlayerData.AmountType.AIR_STRIKE, PlayerData.AmountType.ENERGY_DRINK })
		{
			PlayerData.AmountType t = type;
			raised[t] = 0;
			// Each delegate counts events for its own type.
			Player.AddAmountChangedDelegate(t, () => raised[t]++);
		}

		// damage_boost_1 is given twice, giving 2.
		foreach (string id in new[] { "grenades_3", "medkits_2", "campaign_unlock_1", "damage_boost_1", "damage_boost_1", "airstrike_1", "energy_drink_1" })
		{
			Item<ConsumableShopItem>(id).Give();
		}
		Item<ReviveShopItem>("revive_1").Give("GET_FREE", "AD");
		// Removing 10 medkits ends at 0, not below.
		Player.MedkitsAmount -= 10;
		// Each Next call uses one item: air strikes go from 1 + 1 to 1 and drinks from 1 to 0. The
		// drink returned gives 5 energy.
		Assert.NotNull(Player.GetNextAirStrike());
		Assert.Equal(1, Player.GetNextEnergyDrink().energy - 4);

		Assert.Equal(6, Player.GrenadesAmount);
		Assert.Equal(0, Player.MedkitsAmount);
		Assert.Equal(2, Player.RevivesAmount);
		Assert.Equal(1, Player.CampaignsUnlockAmount);
		Assert.Equal(2, Player.DamageBoostAmount);
		Assert.Equal(1, Player.AirStrikeAmount);
		Assert.Equal(0, Player.EnergyDrinkAmount);
		Assert.All(raised.Values, count => Assert.True(count > 0));
		StorageManagerCached.Flush();

		Restart();
		Assert.Equal(6, Player.GrenadesAmount);
		Assert.Equal(0, Player.MedkitsAmount);
		Assert.Equal(2, Player.RevivesAmount);
		Assert.Equal(1, Player.CampaignsUnlockAmount);
		Assert.Equal(2, Player.DamageBoostAmount);
		Assert.Equal(1, Player.AirStrikeAmount);
	}

	[Fact]
	public void EnergyOverTheMaximumGoesToExtraAndExtraIsSpentFirstAcrossARestart()
	{
		Boot();
		Assert.Equal(10, Player.EnergyBase);
		int changes = 0;
		Player.AddAmountChangedDelegate(PlayerData.AmountType.ENERGY, () => changes++);

		// With base energy full at 10, the true flag puts 5 into extra, while the false flag adds
		// nothing, leaving the sum at 15.
		Player.AddEnergy(5, true);
		Assert.True(changes > 0);
		Assert.Equal(10, Player.EnergyBase);
		Assert.Equal(5, Player.EnergyExtra);
		Player.AddEnergy(5, false);
		Assert.Equal(15, Player.EnergySum);

		// Spending draws on extra first: 5 becomes 3.
		Player.SpendEnergy(2);
		Assert.Equal(10, Player.EnergyBase);
		Assert.Equal(3, Player.EnergyExtra);
		Restart();
		Assert.Equal(3, Player.EnergyExtra);
		// Spending 6 takes the 3 extra, then 3 from base: 10 becomes 7.
		Player.SpendEnergy(6);
		Assert.Equal(7, Player.EnergyBase);
		Assert.Equal(0, Player.EnergyExtra);
		Restart();
		Assert.Equal(7, Player.EnergySum);
	}
}
