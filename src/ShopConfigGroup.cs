using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A shop section (a tab, the bank...): references to items by id, in display order.
/// </summary>
public class ShopConfigGroup
{
	/// <summary>
	/// An item of the group; item is found when the config loads.
	/// </summary>
	public class Reference
	{
		[XmlAttribute("id")]
		public string id;
		[XmlIgnore]
		public ShopConfigItem item;
	}

	[XmlAttribute("id")]
	public string id;
	[XmlElement("ref")]
	public List<Reference> rawItemRefs = new List<Reference>();

	/// <summary>
	/// The references whose item exists.
	/// </summary>
	public List<Reference> itemRefs
	{
		get { return rawItemRefs.FindAll(r => r.item != null); }
	}
}
