/// <summary>
/// The upgrades of the current weapon. Children: Title, BackButton.
/// </summary>
public class UpgradeScreen : BaseHomeScreen
{
	private UILabel _title;

	public static UpgradeScreen Open()
	{
		return Open<UpgradeScreen>();
	}

	private void Awake()
	{
		GetComponent(ref _title, "Title");
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		PlayerWeaponData weapon = MainSingleton.PlayerData.CurrentWeapon;
		// With no current weapon the title is emptied; otherwise NameId goes through the strings
		// table, which returns the key itself when it has no text.
		_title.text = weapon != null ? Zenmetor.Localization.Strings.GetString(weapon.NameId) : string.Empty;
		SetBackButtonAction(() => MapFlowScript.GoToView(MapFlowScript.TypeView.Map));
	}
}
