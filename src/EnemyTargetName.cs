using System.Xml.Serialization;

/// <summary>
/// How an enemy is named in the objectives: singular, plural, and its type's plural.
/// </summary>
public class EnemyTargetName
{
	[XmlAttribute]
	public string EnemyID;
	[XmlAttribute]
	public string EnemyName;
	[XmlAttribute]
	public string EnemyNamePlural;
	[XmlAttribute]
	public string EnemyTypePlural;
}
