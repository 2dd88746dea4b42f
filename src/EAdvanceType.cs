/// <summary>
/// How far and where a soldier moves to his next fire point.
/// </summary>
public enum EAdvanceType
{
	AdvanceAny,
	AdvanceAnyNonBroken,
	AdvanceShort,
	AdvanceNear,
	AdvanceCross,
	AdvanceRetreat,
	AdvanceCannon,
	AdvanceVehicle
}
