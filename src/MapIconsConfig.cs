using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The map icons, from MapIcons.xml.
/// </summary>
public class MapIconsConfig
{
	[XmlElement("icon")]
	public List<IconInfo> items = new List<IconInfo>();
}
