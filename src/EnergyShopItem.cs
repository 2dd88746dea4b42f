using System.Xml.Serialization;

/// <summary>
/// An instant energy refill, sold for hard currency in the energy popup (XML "energyItem").
/// </summary>
[XmlType("energyItem")]
public class EnergyShopItem : CommonShopItem
{
}
