using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The enemys of the AI, read from Enemies.xml.
/// </summary>
public class EnemiesConfig
{
	[XmlElement("enemy")]
	public List<EnemySetting> items = new List<EnemySetting>();

	public static EnemiesConfig LoadInstance()
	{
		return Utils.DeserializeObjectFromConfigs<EnemiesConfig>("Enemies.xml");
	}
}
