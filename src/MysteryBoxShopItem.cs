using System.Xml.Serialization;

/// <summary>
/// A mystery box: a spin gives one of its parts.
/// </summary>
[XmlType("mysteryBoxItem")]
public class MysteryBoxShopItem : CommonShopItem
{
}
