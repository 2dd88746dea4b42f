using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A damage boost charge: the damage is multiplied for some seconds.
/// </summary>
public class PowerupExtraDamage
{
	[XmlAttribute]
	public float multiplier;
	[XmlAttribute]
	public float seconds;

	public PowerupExtraDamage()
	{
	}

	public PowerupExtraDamage(float multiplier, float seconds)
	{
		this.multiplier = multiplier;
		this.seconds = seconds;
	}

	/// <summary>
	/// Boosts of the same strength and length are one kind.
	/// </summary>
	public class ExtraDamageEquialityCompared : IEqualityComparer<PowerupExtraDamage>
	{
		public bool Equals(PowerupExtraDamage x, PowerupExtraDamage y)
		{
			return x.multiplier == y.multiplier && x.seconds == y.seconds;
		}

		public int GetHashCode(PowerupExtraDamage obj)
		{
			return obj.multiplier.GetHashCode() ^ obj.seconds.GetHashCode();
		}
	}
}
