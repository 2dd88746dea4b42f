/// <summary>
/// The shop config and the lookups of items by their game id.
/// </summary>
public class ShopData
{
	public ShopData()
	{
		ShopConfig = ShopConfig.LoadInstance();
		TimeOffersManager = new TimeOffersManager();
	}

	public ShopConfig ShopConfig { get; private set; }

	/// <summary>
	/// The packs' one-time and limited-time offers; Init once the shop is reachable from MainSingleton.
	/// </summary>
	public TimeOffersManager TimeOffersManager { get; private set; }

	public MysteryBoxShopItem FindMysteryBoxItemByGameId(string id)
	{
		return ShopConfig.FindItemById(id) as MysteryBoxShopItem;
	}

	public ConsumableShopItem FindConsumableItemByGameId(string id)
	{
		return ShopConfig.FindItemById(id) as ConsumableShopItem;
	}

	public WeaponShopItem FindWeaponItemByGameId(string id)
	{
		return ShopConfig.FindItemById(id) as WeaponShopItem;
	}
}
