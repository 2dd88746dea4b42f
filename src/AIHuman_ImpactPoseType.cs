/// <summary>
/// How a soldier stands when a hit shakes him; PoseNothing takes no reaction.
/// </summary>
public enum AIHuman_ImpactPoseType
{
	PoseNothing,
	PoseStanding,
	PoseSit,
	PoseSitLeft,
	PoseSitRight,
	PoseCover,
	PoseStationaryGun
}
