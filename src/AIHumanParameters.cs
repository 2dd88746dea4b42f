using System.Xml.Serialization;

/// <summary>
/// A soldier kind (from Humans.xml): its model and broken-apart model, health and height range.
/// </summary>
public class AIHumanParameters
{
	[XmlAttribute]
	public string humanId;
	[XmlAttribute]
	public string modelName;
	[XmlAttribute]
	public string destroyedModelName;
	[XmlAttribute]
	public float MaxHealth;
	[XmlAttribute]
	public float MinScaleInCentimeters = 180f;
	[XmlAttribute]
	public float MaxScaleInCentimeters = 180f;
}
