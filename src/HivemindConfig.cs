using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The AI director's config (Hivemind.xml): the periods of every preset, the pause between a
/// soldier's shouts, how much a fire point's heat counts against its distance, and the share of the
/// damage above which the allies finish the enemies off.
/// </summary>
public class HivemindConfig
{
	[XmlAttribute]
	public float MinSpeechDelay;
	[XmlAttribute]
	public float MaxSpeechDelay;
	[XmlAttribute]
	public float FPTemperatureSensitivity;
	[XmlAttribute]
	public float AlliesDamagePercent;
	[XmlElement("period")]
	public List<HivemindPeriod> periods = new List<HivemindPeriod>();

	public static HivemindConfig LoadInstance()
	{
		return Utils.DeserializeObjectFromConfigs<HivemindConfig>("Hivemind.xml");
	}
}
