/*
 * Buys a weapon in the shop with soft currency topped up to its price. The hard-currency button
 * opens the bank, and closing the bank brings the shop back. The soft-currency button buys the
 * weapon, and the purchase must still be there after a restart.
 */
using System.Linq;
using Xunit;

public class ShopScreenTests : MapTest
{
	[Fact]
	public void TheSelectedItemIsBoughtForItsPriceOrThroughTheBankAfterWhichTheShopIsBack()
	{
		BootMap();
		// 1000 added to the starting 500 matches the 1500 price, so buying leaves exactly 0.
		Player.AddSoftCurrency(1000, PlayerData.SCSource.Other);
		MapFlowScript.GoToView(MapFlowScript.TypeView.Weapons);
		ShopScreen shop = (ShopScreen)MainSingleton.NUI.screen;
		Tap(shop, "Items/Grid/rifle_kar98");
		Assert.Equal(new[] { "$ 1500", "G 15" }, new[] { Text(shop, "BuyButton/Label1"), Text(shop, "BuyButton2/Label1") });

		Tap(shop, "BuyButton2");
		BankPopup bank = (BankPopup)MainSingleton.NUI.windowManager.activeWindows.Last();
		// While the bank is open, the shop's back button is hidden.
		Assert.False(shop.transform.Find("BackButton").gameObject.activeSelf);
		Tap(bank, "Right/CloseButton");
		Assert.True(shop.transform.Find("BuyButton2").gameObject.activeSelf);

		Tap(shop, "BuyButton");
		Assert.Equal(0, Player.SoftCurrency);
		Assert.False(shop.transform.Find("BuyButton").gameObject.activeSelf);
		Tap(shop, "BackButton");
		Assert.IsType<HomeScreen>(MainSingleton.NUI.screen);
		Restart();
		Assert.True(Item<WeaponShopItem>("rifle_kar98").IsBought());
	}
}
