/// <summary>
/// How a mission ended, as the win/lose checker reports it.
/// </summary>
public enum ResultConditionType
{
	MissionWin,
	MissionEndlessFinishedWaveGroup,
	MissionFailed,
	MissionFailedPlayerDead
}
