/// <summary>
/// How a soldier stands when he dies.
/// </summary>
public enum AIHuman_DeathPoseType
{
	PoseStanding,
	PoseCoverSit,
	PoseSitShoot
}
