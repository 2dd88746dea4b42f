using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// An energy drink charge: the energy it gives.
/// </summary>
public class PowerupEnergyDrink
{
	[XmlAttribute]
	public int energy;

	public PowerupEnergyDrink()
	{
	}

	public PowerupEnergyDrink(int energy)
	{
		this.energy = energy;
	}

	/// <summary>
	/// Drinks of the same energy are one kind.
	/// </summary>
	public class EnergyDrinkEquialityCompared : IEqualityComparer<PowerupEnergyDrink>
	{
		public bool Equals(PowerupEnergyDrink x, PowerupEnergyDrink y)
		{
			return x.energy == y.energy;
		}

		public int GetHashCode(PowerupEnergyDrink obj)
		{
			return obj.energy.GetHashCode();
		}
	}
}
