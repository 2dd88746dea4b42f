/*
 * Drives the bank popup through its UI. The test opens it from a purchase that is too expensive
 * and checks that it scrolls to the pack covering a given need. It then checks that an unpaid pack
 * grants nothing, using the console log and the hard currency balance. Last, it checks the offer
 * wall and video buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BankTests : MapTest
{
	/// <summary>
	/// Returns the plate's horizontal position as seen by the UI camera, where 0 is the left edge,
	/// 1 the right edge and 0.5 the centre.
	/// </summary>
	static float ViewportX(Component plate)
	{
		return MainSingleton.NUI.uiCamera.cachedCamera.WorldToViewportPoint(plate.transform.position).x;
	}

	[Fact]
	public void TheBankPreselectsThePackThatCoversTheShortfallAndGrantsNothingUnpaid()
	{
		Boot();
		Item<WeaponShopItem>("flamer_m2").Purchase();
		// Single throws unless the flamer purchase left exactly one bank popup open.
		BankPopup bank = MainSingleton.NUI.windowManager.activeWindows.OfType<BankPopup>().Single();
		CommonShopItemPlate[] plates = bank.GetComponentsInChildren<CommonShopItemPlate>();
		Assert.Equal(new[] { "20 GOLD", "50 GOLD", "120 GOLD", "250 GOLD", "600 GOLD", "1300 GOLD" }, plates.Select(p => p.itemName.text));
		Assert.Equal("10", Text(bank, "HCLabel"));
		bank.Close();
		Engine.RunFrame(1f / 30f);

		// With 10 gold held, a need of 260 is 250 short, so after two seconds of scrolling the
		// fourth plate (250 GOLD) must sit at the centre.
		bank = BankPopup.Open(260);
		Engine.RunFor(2f);
		plates = bank.GetComponentsInChildren<CommonShopItemPlate>();
		Assert.InRange(ViewportX(plates[3]), 0.49f, 0.51f);

		string bought = Console(() =>
		{
			UICamera.Tap(plates[3].gameObject);
			Assert.IsType<IAPBuyPopup>(MainSingleton.NUI.windowManager.activeWindows.Last());
			Engine.RunFrame(1f / 30f);
		});
		// The NotPaid answer closes the buy wait and returns to the bank, with the balance still
		// at 10.
		Assert.Contains("Billing: gold.250 NotPaid", bought);
		Assert.IsType<BankPopup>(MainSingleton.NUI.windowManager.activeWindows.Last());
		Assert.Equal(10, Player.HardCurrency);

		Assert.Contains("Offer wall: free gold offers asked for", Console(() => Tap(bank, "FreeGoldButton")));
		// A video must be loaded on the first network before the watch button pays out: 10 + 5 =
		// 15 gold, also shown in the label.
		VideoAdsHelper.Networks[0].LoadVideo();
		Tap(bank, "WatchVideoButton");
		Assert.Equal(15, Player.HardCurrency);
		Assert.Equal("15", Text(bank, "HCLabel"));
	}
}
