using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The names of the AI, read from EnemyTargetNames.xml.
/// </summary>
public class EnemyTargetNamesConfig
{
	[XmlElement("name")]
	public List<EnemyTargetName> items = new List<EnemyTargetName>();
}
