using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The weapons, from Weapons.xml.
/// </summary>
public class WeaponsConfig
{
	[XmlElement("weapon")]
	public List<WeaponData> items = new List<WeaponData>();
}
