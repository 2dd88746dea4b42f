using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The heroic missions, from HeroicMissions.xml.
/// </summary>
public class HeroicMissionsConfig
{
	[XmlElement("mission")]
	public List<HeroicMissionData> items = new List<HeroicMissionData>();
}
