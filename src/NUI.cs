using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The root of the game's UI (a UIRoot with the UI camera under it): windows open under it.
/// </summary>
public class NUI : MonoBehaviour
{
	public NUIColors colors = new NUIColors();
	public UICamera uiCamera;
	public NUIWindowManager windowManager;
	public NUIElementManager elementManager;

	/// <summary>
	/// The screen opened last.
	/// </summary>
	public BaseHomeScreen screen;

	void Awake()
	{
		windowManager = new NUIWindowManager(transform);
		elementManager = new NUIElementManager();
	}

	/// <summary>
	/// Whether the no-network popup has been shown (the bank clears it when it opens).
	/// </summary>
	public bool NoNetworkWarningWasShown;

	/// <summary>
	/// Tells the player that amount of currency is needed, with the item's picture when given; for
	/// hard currency the bank opens, with the pack that covers it chosen.
	/// </summary>
	public void ShowNotEnoughMoney(Texture itemTexture, string currency, int amount)
	{
		if (Utils.IsHardCurrency(currency))
		{
			BankPopup.Open(amount);
			return;
		}
		NotEnoughMoneyPopup.Open().Init(itemTexture, currency, amount);
	}

	public void ShowNoNetworkPopup()
	{
		NoNetworkWarningWasShown = true;
		MessagePopup.Open().Init(Strings.GetString("NO NETWORK CONNECTION"));
	}

	/// <summary>
	/// Whether the network is down; the no-network popup then shows, unless it was shown already.
	/// </summary>
	public bool TryShowNoNetworkPopup()
	{
		if (Utils.IsNetworkReachable())
		{
			return false;
		}
		if (!NoNetworkWarningWasShown)
		{
			ShowNoNetworkPopup();
		}
		return true;
	}

	public void ShowIAPCanceledPopup()
	{
		MessagePopup.Open().Init(Strings.GetString("PURCHASE CANCELED"));
	}

	public void ShowIAPDeferredPopup()
	{
		MessagePopup.Open().Init(Strings.GetString("PURCHASE PENDING APPROVAL"));
	}

	/// <summary>
	/// Opens the shop on the item's group with the item selected.
	/// </summary>
	public void OpenShopScreen(CommonShopItem item)
	{
		ShopConfigGroup group = item == null ? null : MainSingleton.ShopData.ShopConfig.groups.Find(g => g.itemRefs.Exists(r => r.item == item));
		ShopScreen.Open(group != null ? group.id : ShopScreen.lastGroupName).Select(item);
	}

	/// <summary>
	/// Opens the shop with opener (on a tab), then selects the item.
	/// </summary>
	public void OpenShopScreen(CommonShopItem item, System.Action opener)
	{
		opener();
		((ShopScreen)screen).Select(item);
	}

	public void OpenShopScreenMysteryBoxes()
	{
		ShopScreen.Open("mysteryboxes");
	}

	public void OpenShopScreenSuits()
	{
		ShopScreen.Open("suits");
	}

	public void ShowSettingsPopup()
	{
		SettingsPopup.Open();
	}

	/// <summary>
	/// Refreshes the shop screen when it is open.
	/// </summary>
	public void ReloadShopScreen()
	{
		GameObject shop = Util.FindChildWithComponent<ShopScreen>(this);
		if (shop != null)
		{
			shop.GetComponent<ShopScreen>().Reload();
		}
	}
}
