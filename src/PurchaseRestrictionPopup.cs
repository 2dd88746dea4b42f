using Zenmetor.Localization;

/// <summary>
/// Tells that a weapon can only be bought from the region where it first appears.
/// Children: Message (UILabel), CloseButton.
/// </summary>
public class PurchaseRestrictionPopup : NUIPopup
{
	private UILabel _message;

	public static PurchaseRestrictionPopup Open(WeaponShopItem item)
	{
		PurchaseRestrictionPopup popup = Open<PurchaseRestrictionPopup>();
		popup._message.text = Strings.GetStringFormat("{0} IS AVAILABLE FROM REGION {1}", item.name, item.GetWeaponData().FirstRegionFromZero + 1);
		return popup;
	}

	private void Awake()
	{
		GetComponent(ref _message, "Message");
		Util.FindComponentInChilds<UIBaseButton>(transform, "CloseButton").onClick = Close;
	}
}
