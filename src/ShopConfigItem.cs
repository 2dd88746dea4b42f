using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// An entry of the shop config. Override copies the values this entry sets into another.
/// </summary>
public class ShopConfigItem
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("nameId")]
	public string nameId;
	[XmlAttribute("visible")]
	public bool? visible = true;

	public virtual string name
	{
		get { return Strings.GetString(nameId); }
	}

	public virtual void Override(ShopConfigItem other)
	{
		BaseShopItem.OverrideValue(ref other.id, id);
		BaseShopItem.OverrideValue(ref other.nameId, nameId);
		BaseShopItem.OverrideValue(ref other.visible, visible);
	}

	public virtual ShopConfigItem Clone()
	{
		ShopConfigItem clone = (ShopConfigItem)System.Activator.CreateInstance(GetType());
		Override(clone);
		return clone;
	}
}
