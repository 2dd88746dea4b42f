using UnityEngine;

/// <summary>
/// The root of the game's UI (a UIRoot with the UI camera under it): windows open under it.
/// </summary>
public class NUI : MonoBehaviour
{
	public NUIColors colors = new NUIColors();
	public UICamera uiCamera;
	public NUIWindowManager windowManager;
	public NUIElementManager elementManager;

	void Awake()
	{
		windowManager = new NUIWindowManager(transform);
		elementManager = new NUIElementManager();
	}

	/// <summary>
	/// Tells the player that amount of currency is needed, with the item's picture when given.
	/// </summary>
	public void ShowNotEnoughMoney(Texture itemTexture, string currency, int amount)
	{
		NotEnoughMoneyPopup.Open().Init(itemTexture, currency, amount);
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
