/// <summary>
/// How a soldier stands when he shoots.
/// </summary>
public enum AIHuman_ShootPoseType
{
	PoseStanding,
	PoseSit,
	PoseSitLeft,
	PoseSitRight,
	PoseWalk,
	PoseStationaryGun
}
