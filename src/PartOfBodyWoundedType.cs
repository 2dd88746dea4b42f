/// <summary>
/// Where a shot hit a soldier.
/// </summary>
public enum PartOfBodyWoundedType
{
	NONE,
	HEAD_SHOT,
	CHEST_SHOT,
	LIMB_SHOT
}
