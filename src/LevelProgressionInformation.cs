/// <summary>
/// Record of one passed mission, stored by its name.
/// </summary>
public class LevelProgressionInformation
{
    public string MissionName;
}
