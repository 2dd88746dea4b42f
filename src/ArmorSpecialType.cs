/// <summary>
/// An armour's special effect on the hits of its wearer.
/// </summary>
public enum ArmorSpecialType
{
	NONE,
	FIRE,
	CRITICAL_STRIKE,
	EXPLOSIVE
}
