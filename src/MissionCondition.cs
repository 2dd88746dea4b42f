/// <summary>
/// The mission result an offer waits for.
/// </summary>
public enum MissionCondition
{
	ALWAYS,
	COMPLETE,
	FAIL
}
