/// <summary>
/// What a warning marker at a vantage point warns of.
/// </summary>
public enum WarningMarkerType
{
	GRENADE,
	ROCKET
}
