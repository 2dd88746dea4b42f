using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The humans of the AI, read from Humans.xml.
/// </summary>
public class HumansConfig
{
	[XmlElement("human")]
	public List<AIHumanParameters> items = new List<AIHumanParameters>();

	public static HumansConfig LoadInstance()
	{
		return Utils.DeserializeObjectFromConfigs<HumansConfig>("Humans.xml");
	}
}
