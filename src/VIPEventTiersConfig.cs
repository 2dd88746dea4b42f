using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The tiers of the spending events, read from VIPEventTiers.xml.
/// </summary>
public class VIPEventTiersConfig
{
	[XmlElement("tier")]
	public List<VIPEventTierConf> items = new List<VIPEventTierConf>();

	public static VIPEventTiersConfig LoadInstance()
	{
		return Utils.DeserializeObject<VIPEventTiersConfig>("Assets/Configs/XML/VIPEventTiers.xml");
	}
}
