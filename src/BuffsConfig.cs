using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The heroic missions' buffs, from Buffs.xml.
/// </summary>
public class BuffsConfig
{
	[XmlElement("buff")]
	public List<BuffData> items = new List<BuffData>();
}
