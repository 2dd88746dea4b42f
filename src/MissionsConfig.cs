using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The campaign's missions, from Missions.xml, in campaign order.
/// </summary>
public class MissionsConfig
{
	[XmlElement("mission")]
	public List<MissionData> items = new List<MissionData>();
}
