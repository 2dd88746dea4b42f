using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop screen: the plates of a group's items (child Items/Grid) and the selected item with its
/// buy buttons, for its price and its second price.
/// Children: Title, Items/Grid, SelectedLabel, BuyButton, BuyButton2, BackButton.
/// </summary>
public class ShopScreen : BaseHomeScreen
{
	/// <summary>
	/// The group shown last.
	/// </summary>
	public static string lastGroupName = "weapons";

	public Texture shopModelTexture;

	private UILabel _title;
	private UILabel _selectedLabel;
	private UIGrid _grid;
	private UIBuyButton _buyButton;
	private UIBuyButton _buyButton2;
	private readonly List<BaseShopItemPlate> _plates = new List<BaseShopItemPlate>();

	public ShopConfigItem SelectedItem
	{
		get; private set;
	}

	public static ShopScreen Open()
	{
		return Open(lastGroupName);
	}

	public static ShopScreen Open(string groupName)
	{
		lastGroupName = groupName;
		ShopScreen screen = Open<ShopScreen>();
		screen.Reload();
		return screen;
	}

	/// <summary>
	/// The group a store view of the map shows: the weapons of the view's kind (rifles, machine
	/// guns, bazookas, special weapons: a pair of views each), the packs or the consumables.
	/// </summary>
	public static string GroupForView(MapFlowScript.TypeView type)
	{
		if (type == MapFlowScript.TypeView.PacksFromBrief || type == MapFlowScript.TypeView.PacksFromMap)
		{
			return "packs";
		}
		if (type == MapFlowScript.TypeView.Items)
		{
			return "consumables";
		}
		if (type >= MapFlowScript.TypeView.RiflesFromBrief)
		{
			return PlayerHelper.Config.WeaponShopGroups[(type - MapFlowScript.TypeView.RiflesFromBrief) / 2];
		}
		return "weapons";
	}

	private void Awake()
	{
		GetComponent(ref _title, "Title");
		GetComponent(ref _selectedLabel, "SelectedLabel");
		GetComponent(ref _grid, "Items/Grid");
		GetComponent(ref _buyButton, "BuyButton");
		GetComponent(ref _buyButton2, "BuyButton2");
		_buyButton.onClick = () => Bought(() => ((CommonShopItem)SelectedItem).Purchase());
		_buyButton2.onClick = () => Bought(PurchaseForSecondPrice);
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		SetBackButtonAction(() => MapFlowScript.GoToView(MapFlowScript.TypeView.Store));
	}

	/// <summary>
	/// Shows or hides the screen while another window is over it. Its own object stays active, so
	/// that the lookups by component still find it; its parts are hidden.
	/// </summary>
	public void Show(bool show)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(show);
		}
		if (show)
		{
			Select(SelectedItem);
		}
	}

	/// <summary>
	/// Selects the item; its buy buttons show its prices while it can be bought and the screen is shown.
	/// </summary>
	public void Select(ShopConfigItem item)
	{
		SelectedItem = item;
		_selectedLabel.text = item != null ? item.name : string.Empty;
		CommonShopItem common = item as CommonShopItem;
		bool canBuy = common != null && common.CanBeBought() && _selectedLabel.gameObject.activeSelf;
		_buyButton.gameObject.SetActive(canBuy);
		_buyButton2.gameObject.SetActive(canBuy && common.price2 > 0 && (item is WeaponShopItem || item is SuitShopItem || item is PackShopItem));
		if (canBuy)
		{
			_buyButton.SetText(UIUtil.FormatCurrencyString(common.IsOnSale() ? common.salePrice : common.price, common.currency, true));
			_buyButton2.SetText(UIUtil.FormatCurrencyString(common.price2, common.currency2, true));
		}
	}

	private void PurchaseForSecondPrice()
	{
		if (SelectedItem is WeaponShopItem)
		{
			((WeaponShopItem)SelectedItem).PurchaseForSecondPrice();
		}
		else if (SelectedItem is SuitShopItem)
		{
			((SuitShopItem)SelectedItem).PurchaseForSecondPrice();
		}
		else
		{
			((PackShopItem)SelectedItem).PurchaseForSecondPrice();
		}
	}

	/// <summary>
	/// Runs the purchase, then shows the plates and the selected item as they are now.
	/// </summary>
	private void Bought(System.Action purchase)
	{
		purchase();
		Reload();
		Select(SelectedItem);
	}

	/// <summary>
	/// Shows the current group again, after its items changed.
	/// </summary>
	public void Reload()
	{
		_plates.ForEach(p => p.Remove());
		_plates.Clear();
		ShopConfigGroup group = MainSingleton.ShopData.ShopConfig.FindGroup(lastGroupName);
		_title.text = Zenmetor.Localization.Strings.GetString(lastGroupName.ToUpper());
		if (group == null)
		{
			return;
		}
		foreach (ShopConfigGroup.Reference reference in group.itemRefs)
		{
			CommonShopItem item = reference.item as CommonShopItem;
			if (item == null || !item.readyToShow)
			{
				continue;
			}
			BaseShopItemPlate plate = AttachElement<BaseShopItemPlate>("Plates/" + item.GetShopPrefabPath(), _grid.transform);
			plate.name = item.id;
			plate.Init(item);
			plate.onClick = Select;
			_plates.Add(plate);
		}
		_grid.Reposition();
	}
}
