using System.Xml.Serialization;

/// <summary>
/// A heroic mission's buff: while the equipment OwnedEquipmentID is worn, each int field adds to the
/// suit bonus of the same name.
/// </summary>
public class BuffData
{
	[XmlAttribute]
	public string BuffID;
	[XmlAttribute]
	public string OwnedEquipmentID;
	[XmlAttribute]
	public int DAMAGE_BONUS;
	[XmlAttribute]
	public int HEALTH_MAX;
}
