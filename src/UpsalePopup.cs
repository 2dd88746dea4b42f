/// <summary>
/// Offers the weapon of the player's last offer again. Children: Name (UILabel), ViewButton,
/// CloseButton.
/// </summary>
public class UpsalePopup : NUIPopup
{
	private UILabel _name;
	private UIBaseButton _viewButton;

	public static bool IsOpened()
	{
		return Util.FindChildWithComponent<UpsalePopup>(MainSingleton.NUI) != null;
	}

	public static UpsalePopup Open()
	{
		return Open<UpsalePopup>();
	}

	private void Awake()
	{
		GetComponent(ref _name, "Name");
		GetComponent(ref _viewButton, "ViewButton");
		Util.FindComponentInChilds<UIBaseButton>(transform, "CloseButton").onClick = Close;
	}

	/// <summary>
	/// Shows the offer's weapon; VIEW opens the shop at it.
	/// </summary>
	public void Init()
	{
		WeaponShopItem weapon = MainSingleton.ShopData.FindWeaponItemByGameId(MainSingleton.PlayerData.LastOfferData.itemId);
		_name.text = weapon.name;
		_viewButton.onClick = () =>
		{
			Close();
			MainSingleton.NUI.OpenShopScreen(weapon);
		};
	}
}
