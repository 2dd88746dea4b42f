using System.Xml.Serialization;

/// <summary>
/// The player's grenade blast, from the player config: damage and radius against soldiers and tanks.
/// </summary>
public class PlayerGrenadeData
{
	[XmlAttribute]
	public float Damage;
	[XmlAttribute]
	public float TankDamage;
	[XmlAttribute]
	public float DamageRadius;
	[XmlAttribute]
	public float TankDamageRadius;
}
