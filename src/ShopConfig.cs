using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// The shop, from Shop.xml: the items (one element a kind: suitItem, weaponItem, packItem,
/// packPartItem, consumableItem, reviveItem, mysteryBoxItem, mysteryBoxPartItem) and the groups
/// that show them. A weapon's most power (GUIParamMax) is its power with every upgrade.
/// </summary>
public class ShopConfig
{
	public const string CONFIG_FILENAME = "Assets/Configs/XML/Shop.xml";

	[XmlElement(typeof(SuitShopItem))]
	[XmlElement(typeof(WeaponShopItem))]
	[XmlElement(typeof(PackShopItem))]
	[XmlElement(typeof(PackPartShopItem))]
	[XmlElement(typeof(ConsumableShopItem))]
	[XmlElement(typeof(ReviveShopItem))]
	[XmlElement(typeof(MysteryBoxShopItem))]
	[XmlElement(typeof(MysteryBoxPartShopItem))]
	[XmlElement(typeof(IAPShopItem))]
	[XmlElement(typeof(EnergyShopItem))]
	public List<ShopConfigItem> items = new List<ShopConfigItem>();

	[XmlElement("group")]
	public List<ShopConfigGroup> groups = new List<ShopConfigGroup>();

	public static ShopConfig LoadInstance()
	{
		ShopConfig config = Utils.DeserializeObject<ShopConfig>(CONFIG_FILENAME);
		foreach (ShopConfigGroup group in config.groups)
		{
			group.rawItemRefs.ForEach(r => r.item = config.FindItemById(r.id));
		}
		foreach (WeaponShopItem weapon in config.GetItemsByType<WeaponShopItem>())
		{
			PlayerWeaponData data = weapon.GetWeaponData();
			if (data != null)
			{
				weapon.GUIParamMax[UpgradeTreeData.UpgradeStatsType.Power] = data.WeaponData.maxGuiPower;
			}
		}
		return config;
	}

	public ShopConfigItem FindItemById(string id)
	{
		return items.Find(i => i.id == id);
	}

	public ShopConfigGroup FindGroup(string id)
	{
		return groups.Find(g => g.id == id);
	}

	public List<T> GetItemsByType<T>()
	{
		return items.OfType<T>().ToList();
	}

	public List<ShopConfigItem> GetItemsByType(System.Type type)
	{
		return items.FindAll(type.IsInstanceOfType);
	}
}
