/// <summary>
/// The kind of a heroic event: daily, or special (elite). HeroicMissionType names the same type.
/// </summary>
public enum HeroicMissionTypeID
{
	DAILY,
	SPECIAL,
	Daily = DAILY,
	Special = SPECIAL
}
