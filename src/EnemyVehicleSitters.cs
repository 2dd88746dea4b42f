using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The sitters of the AI, read from EnemyVehicleSitters.xml.
/// </summary>
public class EnemyVehicleSitters
{
	[XmlElement("sitter")]
	public List<EnemyVehicleSitter> items = new List<EnemyVehicleSitter>();
}
