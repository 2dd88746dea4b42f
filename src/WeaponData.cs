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
	/// <summary>The damage at Range1 (to soldiers) and at Range2 (to tanks).</summary>
	[XmlAttribute]
	public float Damage1;
	[XmlAttribute]
	public float Damage2;
	[XmlAttribute]
	public float Range1;
	[XmlAttribute]
	public float Range2;
	[XmlAttribute]
	public float HeadShotCoef = 1f;
	/// <summary>Rounds per minute.</summary>
	[XmlAttribute]
	public float FireRate;
	[XmlAttribute]
	public float ProjectileSpeedCoef = 1f;
	[XmlAttribute]
	public int ClipSize;
	[XmlAttribute]
	public int KilledMessageId = -1;
	/// <summary>Shots start at the camera rather than at the muzzle.</summary>
	[XmlAttribute]
	public bool spawnProjectileFromCamera;
	/// <summary>A flamethrower's flame.</summary>
	public WeaponFlameData flame;

	/// <summary>
	/// The weapon's data beyond the common values (a flamethrower's flame), or null.
	/// </summary>
	public IAdditionalData GetAdditionalWeaponData()
	{
		return flame;
	}
}
