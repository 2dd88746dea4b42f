using System.Linq;
using UnityEngine;
using Xunit;

public class InMissionStoreTests : MapTest
{
	[Fact]
	public void TheInMissionStoreSellsItsConsumablesWhenTheMoneyIsThere()
	{
		Boot();
		// The HUD needs a Message label to show the purchase notice.
		GameObject hud = new GameObject("HUD");
		GameObject message = new GameObject("Message");
		message.transform.parent = hud.transform;
		message.AddComponent<UILabel>();
		hud.AddComponent<HUD_Controller>();
		bool after = false;

		InMissionStorePopup store = InMissionStorePopup.Open();
		store.Init("out of grenades", new InMissionStoreContext("grenades_3", "medkits_2"), () => after = true);
		Assert.Equal("OUT OF GRENADES", Find<UIPopupTitle>(store, "PopupTitle").label.text);
		Assert.Equal("GRENADES", Text(store, "ConsumableShopItemPlate/Name"));
		UIBuyButton[] buttons = store.GetComponentsInChildren<UIBuyButton>();
		Assert.Equal(new[] { "BUY X3", "BUY X2" }, buttons.Select(b => Text(b, "Label3")));
		// Grenades ×3 cost $200, so the 500 soft currency becomes 300.
		Assert.Equal(new[] { "$ 200", "G 3" }, buttons.Select(b => b.label1.text));

		UICamera.Tap(buttons[0].gameObject);
		Assert.Equal(6, Player.GrenadesAmount);
		Assert.Equal(300, Player.SoftCurrency);
		// The callback runs only after a successful purchase.
		Assert.True(after);
		Assert.False(store.IsOpen);
		Assert.Equal("GRENADES X3 PURCHASED", message.GetComponent<UILabel>().text);

		store = InMissionStorePopup.Open();
		store.Init("out of grenades", new InMissionStoreContext("grenades_3", "medkits_2"), null);
		// Drops the soft currency to 0 so the $200 purchase cannot be paid.
		Player.ReduceSoftCurrency(300);
		UICamera.Tap(store.GetComponentsInChildren<UIBuyButton>().First().gameObject);
		Assert.Equal(6, Player.GrenadesAmount);
		Assert.Equal("soft", ((NotEnoughMoneyPopup)MainSingleton.NUI.windowManager.activeWindows.Last()).currency);
	}
}
