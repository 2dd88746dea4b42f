using System.Xml.Serialization;

/// <summary>
/// A map icon: the track it starts, its prefab view, and the joint of the region map it sits on.
/// </summary>
public class IconInfo
{
	[XmlAttribute]
	public MissionClass missionClass;
	[XmlAttribute]
	public WeaponType weaponType;
	[XmlAttribute]
	public string mapIconPrefab;
	[XmlAttribute]
	public string mapJoint;
	[XmlAttribute]
	public string iconSpriteName;
}
