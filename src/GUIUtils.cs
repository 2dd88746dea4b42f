/// <summary>
/// UI delegates shared by the profile and the screens.
/// </summary>
public static class GUIUtils
{
	public delegate void OnDurabilityItemEquipChangedDelegate(string id);
}
