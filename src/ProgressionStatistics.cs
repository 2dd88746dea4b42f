/// <summary>
/// Outcome of the latest mission: its data, whether it was won, and whether its ad placement was
/// reported.
/// </summary>
public class ProgressionStatistics
{
    public MissionData missionData;

    public bool Victory;

    public bool PlacementShown;
}
