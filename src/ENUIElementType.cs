/// <summary>
/// The kind of a screen.
/// </summary>
public enum ENUIElementType
{
	NONE,
	MISSIONS_SCREEN
}
