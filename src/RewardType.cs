/// <summary>
/// What a reward gives: a currency, a consumable, a pack, a suit piece or a weapon.
/// </summary>
public enum RewardType
{
	SC,
	HC,
	GC,
	CONSUMABLE,
	PACK,
	SUIT,
	WEAPON
}
