using System.Xml.Serialization;

/// <summary>
/// A weapon of the weapons config. oldID is the id it had in earlier versions (saves are moved).
/// Regions are numbered from zero.
/// </summary>
public class WeaponData
{
	[XmlAttribute]
	public string id;
	[XmlAttribute]
	public string oldID;
	[XmlAttribute]
	public string NameId;
	[XmlAttribute]
	public WeaponType Type;
	[XmlAttribute]
	public int Tier;
	[XmlAttribute]
	public int FirstRegion;
	[XmlAttribute]
	public int LastRegion;
	[XmlAttribute]
	public int guiPower;
	/// <summary>The power with every upgrade.</summary>
	[XmlAttribute]
	public int maxGuiPower;
	[XmlAttribute]
	public string Flag;
}
