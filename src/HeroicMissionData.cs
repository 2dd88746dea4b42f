using System.Xml.Serialization;

/// <summary>
/// A heroic mission: a mission of the campaign (MissionNameRef) played with other rewards and the buffs
/// in BuffsList. The fields that share a name with MissionData's override the mission's.
/// </summary>
public class HeroicMissionData
{
	[XmlAttribute]
	public string HeroicMissionID;
	[XmlAttribute]
	public string MissionNameRef;
	[XmlAttribute]
	public string[] BuffsList;
	[XmlAttribute]
	public int RewardHC;
	[XmlAttribute]
	public int RewardTC;
	[XmlAttribute]
	public string RewardItemId;
	[XmlAttribute]
	public int RewardItemCount;
}
