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
	}

	/// <summary>
	/// After the buttons' own Awake.
	/// </summary>
	private void Start()
	{
		SetButton("BattleButton", "BATTLE", () => MapFlowScript.GoToView(MapFlowScript.TypeView.Map));
		SetButton("ShopButton", "STORE", () => MapFlowScript.GoToView(MapFlowScript.TypeView.Weapons));
		SetButton("UpgradeButton", "UPGRADE", () => MapFlowScript.GoToView(MapFlowScript.TypeView.UpgradeCurrentWeaponFromMap));
	}

	private void SetButton(string path, string text, System.Action onClick)
	{
		UISimpleButton button = Util.FindComponentInChilds<UISimpleButton>(transform, path);
		button.SetText(Zenmetor.Localization.Strings.GetString(text));
		button.onClick = onClick;
	}
}
