/*
 * Checks equipment state on the profile. Suit pieces are owned and equipped when given, and the
 * health and damage reduction bonuses change as an outfit is completed or broken. A weapon is
 * bought into the slot for its type. Each state survives a flush and restart. A save made under an
 * old weapon id is also migrated at boot.
 */
using Xunit;

public class LoadoutTests : GameTest
{
	[Fact]
	public void EquippingSuitPiecesOwnsThemAndTheBonusesFollow()
	{
		Boot();
		Assert.Equal(100f, Player.MaxHealth);
		Assert.Equal(0f, Player.GetDamageReduction(WeaponType.AIHUMAN_RIFLE));

		// The helmet alone forms no outfit. It adds 10 health (100 to 110) and 4 reduction against
		// rifle only.
		Item<SuitShopItem>("suit_ranger_helmet").Give();
		Assert.True(Player.IsOwned(Item<SuitShopItem>("suit_ranger_helmet")));
		Assert.True(Item<SuitShopItem>("suit_ranger_helmet").IsEquipped());
		Assert.Null(Player.EquippedOutfit);
		Assert.Equal(110f, Player.MaxHealth);
		Assert.Equal(4f, Player.GetDamageReduction(WeaponType.AIHUMAN_RIFLE));
		Assert.Equal(0f, Player.GetDamageReduction(WeaponType.TANK));

		// The full ranger suit completes the outfit: health 115, tank reduction 5 and energy
		// maximum 12.
		Item<SuitShopItem>("suit_ranger").Give();
		Assert.True(Player.IsOutfitComplete(Item<SuitShopItem>("suit_ranger_head")));
		Assert.Equal("suit_ranger", Player.EquippedOutfit.id);
		Assert.Equal(115f, Player.MaxHealth);
		Assert.Equal(5f, Player.GetDamageReduction(WeaponType.TANK));
		Assert.Equal(12, PlayerHelper.EnergyMax);

		// Swapping in the basic helmet breaks the outfit and returns health to 100. The flush
		// makes the swap and ownership survive the restart.
		Item<SuitShopItem>("suit_basic_helmet").Equip();
		Assert.Null(Player.EquippedOutfit);
		Assert.Equal(100f, Player.MaxHealth);
		StorageManagerCached.Flush();
		Restart();
		Assert.Equal("suit_basic_helmet", Player.EquippedHelmet.id);
		Assert.True(Player.IsOwned(Item<SuitShopItem>("suit_ranger")));
	}

	[Fact]
	public void BuyingAndEquippingAWeaponFillsTheSlotOfItsTypeAndIsSaved()
	{
		Boot();
		WeaponShopItem kar = Item<WeaponShopItem>("rifle_kar98");
		Assert.False(kar.IsBought());
		// Setting the current weapon to the rifle slot shows that equipping a rifle changes the
		// current weapon too.
		Player.CurrentWeapon = Player.GetWeaponDataForType(WeaponType.RIFLE);

		// Give buys and equips the Kar98. It replaces rifle_m1 in the rifle slot and leaves the
		// machine gun slot alone.
		kar.Give();

		Assert.True(kar.IsPurchased() && kar.IsEquipped());
		Assert.Equal("rifle_kar98", Player.GetWeaponDataForType(WeaponType.RIFLE).Id);
		Assert.Equal("rifle_kar98", Player.CurrentWeapon.Id);
		Assert.False(Item<WeaponShopItem>("rifle_m1").IsEquipped());
		Assert.Equal("mg_browning", Player.GetWeaponDataForType(WeaponType.MACHINE_GUN).Id);
		Item<WeaponShopItem>("rifle_m1").Equip();
		Assert.Equal("rifle_m1", Player.GetWeaponDataForType(WeaponType.RIFLE).Id);
		kar.Equip();
		StorageManagerCached.Flush();

		Restart();
		Assert.Equal("rifle_kar98", Player.GetWeaponDataForType(WeaponType.RIFLE).Id);
		Assert.True(Item<WeaponShopItem>("rifle_m1").IsBought());
	}

	[Fact]
	public void AWeaponSavedUnderItsOldIdIsMovedToItsNewId()
	{
		// Seeds the save, before boot, with the old id rifle_k98 and the migration flag at 0, so
		// boot renames it.
		StorageManagerCached.Reset();
		StorageManagerCached.WriteCached("Weaponrifle_k98.Purchased", true);
		StorageManagerCached.WriteCached("Player.RifleId", "rifle_k98");
		StorageManagerCached.WriteCached("Player.Feature_wrongWeaponIds", 0);
		StorageManagerCached.Flush();

		Boot();

		Assert.Equal("rifle_kar98", Player.GetWeaponDataForType(WeaponType.RIFLE).Id);
		Assert.True(Item<WeaponShopItem>("rifle_kar98").IsPurchased());
		// After migration the key under the old id is gone.
		Assert.Null(StorageManagerCached.Read<bool>("Weaponrifle_k98.Purchased"));
	}
}
