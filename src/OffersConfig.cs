using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The weapon discount offers, from Offers.xml.
/// </summary>
public class OffersConfig
{
	[XmlElement("offer")]
	public List<OfferData> items = new List<OfferData>();
}
