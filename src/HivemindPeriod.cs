using System.Xml.Serialization;

/// <summary>
/// A stretch of a blocking's fight (from Hivemind.xml, by preset name): how long it lasts, how hard
/// the enemies hit and how much they take, how many soldiers or tanks may do each action at once
/// (tickets), and the least time between charges, grenades and tank shots.
/// </summary>
public class HivemindPeriod
{
	[XmlAttribute]
	public string name;
	[XmlAttribute]
	public float Duration;
	[XmlAttribute]
	public float DamageMultiplier = 1f;
	[XmlAttribute]
	public float HPMultiplier = 1f;
	[XmlAttribute]
	public float MachineGunDamageMultiplierVehicles = 1f;
	[XmlAttribute]
	public float TankGunDamageMultiplierVehicles = 1f;
	[XmlAttribute]
	public float HPMultiplierVehicles = 1f;
	[XmlAttribute]
	public int AdvancementTickets;
	[XmlAttribute]
	public int ShootingTickets;
	[XmlAttribute]
	public int ChargeTickets;
	[XmlAttribute]
	public int GrenadeTickets;
	[XmlAttribute]
	public int StationaryGunTickets;
	[XmlAttribute]
	public int SitIntoVehicleTickets;
	[XmlAttribute]
	public int TankShotGunTickets;
	[XmlAttribute]
	public int TankShotMachinegunTickets;
	[XmlAttribute]
	public float MinChargeInterval;
	[XmlAttribute]
	public float MinGrenadeInterval;
	[XmlAttribute]
	public float GrenadeInactivityTimerRequired;
	[XmlAttribute]
	public float MinTankShotGunInterval;
	[XmlAttribute]
	public float MinTankShotMachinegunInterval;

	/// <summary>
	/// A copy a blocking may change without changing the config.
	/// </summary>
	public HivemindPeriod Clone()
	{
		return (HivemindPeriod)MemberwiseClone();
	}
}
