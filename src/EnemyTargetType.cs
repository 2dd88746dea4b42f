/// <summary>
/// How a mission objective target behaves.
/// </summary>
public enum EnemyTargetType
{
	COMMON_TARGET,
	RUNNING_TARGET,
	SPECIAL_TARGET
}
