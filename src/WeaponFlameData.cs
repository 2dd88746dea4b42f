using System.Xml.Serialization;

/// <summary>
/// A flamethrower's flame: the area it burns around the aimed point, and how long and how hard a
/// unit it sets on fire burns (and may spread the fire).
/// </summary>
public class WeaponFlameData : IAdditionalData
{
	[XmlAttribute]
	public float aoe;
	[XmlAttribute]
	public float immolateDamage;
	[XmlAttribute]
	public float immolateDuration;
	[XmlAttribute]
	public float immolatePlagueAOE;
	[XmlAttribute]
	public float immolatePlagueChance;
	[XmlAttribute]
	public float immolatePlagueDamage;
	[XmlAttribute]
	public float immolatePlagueDuration;

	public AffectorType GetAffectorType()
	{
		return AffectorType.BURNING;
	}
}
