/// <summary>
/// What the player needs for a mission's weapon: to upgrade it, to equip another, or to buy one.
/// </summary>
public enum RequirementType
{
	NeedUpgrade,
	NeedSwap,
	NeedBuy
}
