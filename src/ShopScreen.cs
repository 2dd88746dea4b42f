using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop screen: the plates of a group's items (child Items/Grid) and the selected item.
/// Children: Title, Items/Grid, SelectedLabel, BackButton.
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
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		SetBackButtonAction(() => MapFlowScript.GoToView(MapFlowScript.TypeView.Store));
	}

	/// <summary>
	/// Shows or hides the screen while another window is over it.
	/// </summary>
	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	public void Select(ShopConfigItem item)
	{
		SelectedItem = item;
		_selectedLabel.text = item != null ? item.name : string.Empty;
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
			plate.Init(item);
			plate.onClick = Select;
			_plates.Add(plate);
		}
		_grid.Reposition();
	}
}
