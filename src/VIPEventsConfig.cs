using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The events of the spending events, read from VIPEvents.xml.
/// </summary>
public class VIPEventsConfig
{
	[XmlElement("event")]
	public List<VIPEventConf> items = new List<VIPEventConf>();

	public static VIPEventsConfig LoadInstance()
	{
		return Utils.DeserializeObject<VIPEventsConfig>("Assets/Configs/XML/VIPEvents.xml");
	}
}
