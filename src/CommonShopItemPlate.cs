using UnityEngine;

/// <summary>
/// A shop plate: the item's name, power and the regions it belongs to ("R1-3"); a store product's
/// plate shows its name.
/// Children: Name, Power, PowerIcon, Region, RegionBackground, FlagFrame.
/// </summary>
public class CommonShopItemPlate : BaseShopItemPlate
{
	public UILabel itemName;
	public UILabel power;
	public UISprite powerIcon;
	public UISprite regionBackground;
	public UITexture flagFrame;
	public UILabel region;

	private BaseShopItem _item;

	protected override void Awake()
	{
		base.Awake();
		TryGetComponent(ref itemName, "Name");
		TryGetComponent(ref power, "Power");
		TryGetComponent(ref powerIcon, "PowerIcon");
		TryGetComponent(ref regionBackground, "RegionBackground");
		TryGetComponent(ref flagFrame, "FlagFrame");
		TryGetComponent(ref region, "Region");
	}

	public override void Init(BaseShopItem item)
	{
		_item = item;
		CommonShopItem commonItem = item as CommonShopItem;
		if (commonItem != null)
		{
			commonItem.SetupShopPlate(this);
		}
		else
		{
			itemName.text = item.name;
		}
	}

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick(_item);
		}
	}

	/// <summary>
	/// Regions from zero, shown from one: "R1" or "R1-3".
	/// </summary>
	public void SetRegion(int first, int last)
	{
		region.text = first == last ? "R" + (first + 1) : "R" + (first + 1) + "-" + (last + 1);
	}
}
