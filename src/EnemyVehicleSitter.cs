using System.Xml.Serialization;

/// <summary>
/// A soldier that rides in a vehicle's seat (the dummy of the seat), by region.
/// </summary>
public class EnemyVehicleSitter
{
	[XmlAttribute]
	public string SitterID;
	[XmlAttribute]
	public string RegionID;
	[XmlAttribute]
	public string Dummy;
	[XmlAttribute]
	public string EnemyID;
}
