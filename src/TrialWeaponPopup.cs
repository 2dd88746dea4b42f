/*
 * Fills the popup from a weapon id and a text id. The start button closes it and then runs the
 * callback given to Init; the close button only closes it.
 */
using System;
using Zenmetor.Localization;

/// <summary>
/// Offers a mission's trial weapon before it starts. Children: Name, Description, StartButton,
/// CloseButton.
/// </summary>
public class TrialWeaponPopup : NUIPopup
{
	private UILabel _name;
	private UILabel _description;
	private Action _onStart;

	public static TrialWeaponPopup Open()
	{
		return Open<TrialWeaponPopup>();
	}

	private void Awake()
	{
		GetComponent(ref _name, "Name");
		GetComponent(ref _description, "Description");
		Util.FindComponentInChilds<UIBaseButton>(transform, "CloseButton").onClick = Close;
		// Init must run before this button is pressed, since the handler calls _onStart with no
		// null check.
		Util.FindComponentInChilds<UIBaseButton>(transform, "StartButton").onClick = () =>
		{
			Close();
			_onStart();
		};
	}

	public void Init(string weaponId, string descriptionId, Action onStart)
	{
		PlayerWeaponData weapon = Singleton<WeaponManager>.Instance.GetWeaponById(weaponId);
		// An unknown weapon id shows the id itself as the name.
		_name.text = weapon != null ? Strings.GetString(weapon.NameId) : weaponId;
		_description.text = Strings.GetString(descriptionId);
		_onStart = onStart;
	}
}
