using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The free video reward cycle, from CVA.xml.
/// </summary>
public class CVAConfig
{
	[XmlElement("cva")]
	public List<CVAData> items = new List<CVAData>();
}
