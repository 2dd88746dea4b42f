using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The heroic events, from HeroicEvents.xml.
/// </summary>
public class HeroicEventsConfig
{
	[XmlElement("event")]
	public List<HeroicEventData> items = new List<HeroicEventData>();
}
