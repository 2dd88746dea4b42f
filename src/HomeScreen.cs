using UnityEngine;

/// <summary>
/// The main menu: the way to battle (the map), the shop and the upgrades.
/// Children: BattleButton, ShopButton, UpgradeButton.
/// </summary>
public class HomeScreen : BaseHomeScreen
{
	public static HomeScreen Open()
	{
		return Open<HomeScreen>();
	}

	private void Awake()
	{
		_type = ENUIElementType.HOME_SCREEN;
		Util.FindComponentInChilds<UIBaseButton>(transform, "BattleButton").onClick = () => MapFlowScript.GoToView(MapFlowScript.TypeView.Map);
		Util.FindComponentInChilds<UIBaseButton>(transform, "ShopButton").onClick = () => MapFlowScript.GoToView(MapFlowScript.TypeView.Weapons);
		Util.FindComponentInChilds<UIBaseButton>(transform, "UpgradeButton").onClick = () => MapFlowScript.GoToView(MapFlowScript.TypeView.UpgradeCurrentWeaponFromMap);
	}
}
