using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// An air strike charge: its damage and how long the strike lasts.
/// </summary>
public class PowerupAirStrike
{
	[XmlAttribute]
	public float damage;
	[XmlAttribute]
	public float seconds;

	public PowerupAirStrike()
	{
	}

	public PowerupAirStrike(float damage, float seconds)
	{
		this.damage = damage;
		this.seconds = seconds;
	}

	/// <summary>
	/// Strikes of the same damage and length are one kind.
	/// </summary>
	public class AirStrikeEquialityCompared : IEqualityComparer<PowerupAirStrike>
	{
		public bool Equals(PowerupAirStrike x, PowerupAirStrike y)
		{
			return x.damage == y.damage && x.seconds == y.seconds;
		}

		public int GetHashCode(PowerupAirStrike obj)
		{
			return obj.damage.GetHashCode() ^ obj.seconds.GetHashCode();
		}
	}
}
