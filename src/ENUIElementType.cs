/// <summary>
/// The kind of a screen.
/// </summary>
public enum ENUIElementType
{
	NONE,
	HOME_SCREEN,
	MISSIONS_SCREEN,
	SHOP_SCREEN,
	UPGRADE_SCREEN
}
