using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The rewards of the spending events, read from VIPEventTierRewards.xml.
/// </summary>
public class VIPEventTierRewardsConfig
{
	[XmlElement("reward")]
	public List<VIPEventTierRewardConf> items = new List<VIPEventTierRewardConf>();

	public static VIPEventTierRewardsConfig LoadInstance()
	{
		return Utils.DeserializeObject<VIPEventTierRewardsConfig>("Assets/Configs/XML/VIPEventTierRewards.xml");
	}
}
