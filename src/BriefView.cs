/// <summary>
/// The briefing of the mission about to start.
/// </summary>
public class BriefView : BaseView
{
	public MissionData Mission
	{
		get; private set;
	}

	public override void EnableView(bool enable, MapFlowScript.TypeView type, object param)
	{
	}

	public void Init(MissionData mission)
	{
		Mission = mission;
	}
}
