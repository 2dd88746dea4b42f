/// <summary>
/// One mission of the campaign.
/// </summary>
public class MissionData
{
}
