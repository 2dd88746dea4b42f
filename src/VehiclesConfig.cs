using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The vehicles of the AI, read from Vehicles.xml.
/// </summary>
public class VehiclesConfig
{
	[XmlElement("vehicle")]
	public List<VehicleParameters> items = new List<VehicleParameters>();

	public static VehiclesConfig LoadInstance()
	{
		return Utils.DeserializeObjectFromConfigs<VehiclesConfig>("Vehicles.xml");
	}
}
