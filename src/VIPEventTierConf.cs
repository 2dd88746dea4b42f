using System.Xml.Serialization;

/// <summary>
/// A tier of a set: reached when the hard currency spent comes to its goal; levels follow each other.
/// </summary>
public class VIPEventTierConf
{
	[XmlAttribute]
	public string id;
	[XmlAttribute]
	public string tiersSetID;
	[XmlAttribute]
	public int level;
	[XmlAttribute]
	public int goal;
}
