using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A mystery box: a spin gives one of its parts.
/// </summary>
[XmlType("mysteryBoxItem")]
public class MysteryBoxShopItem : CommonShopItem
{
	private List<MysteryBoxPartShopItem> _parts;

	/// <summary>
	/// The rewards of the box.
	/// </summary>
	public List<MysteryBoxPartShopItem> Parts
	{
		get
		{
			if (_parts == null)
			{
				_parts = MainSingleton.ShopData.ShopConfig.GetItemsByType<MysteryBoxPartShopItem>().FindAll(p => p.boxId == id);
			}
			return _parts;
		}
	}
}
