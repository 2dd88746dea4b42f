using System.Xml.Serialization;

/// <summary>
/// A step of the free video reward cycle: the reward, and the seconds before it can be watched.
/// </summary>
public class CVAData
{
	[XmlAttribute]
	public int index;
	[XmlAttribute]
	public int delay;
	[XmlAttribute]
	public string rewardId;
	[XmlAttribute]
	public int amount;
	[XmlAttribute]
	public string adZone;
}
