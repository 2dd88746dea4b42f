/*
 * Describes one offer that pairs a primary item and a secondary item, each with its own discount
 * and time. It is filled from XML attributes or rebuilt by the binary constructor, which reads the
 * fields in the same order GetObjectData writes them. The itemId, discount and time getters each
 * look up the shop config through MainSingleton on every call. They switch to the secondary values
 * once the primary item is a purchased weapon.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class OfferData : ISerializable
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("enabled")]
	public int enabled;
	[XmlAttribute("missionId")]
	public string missionId;
	[XmlAttribute("offerType")]
	public OfferType offerType;
	[XmlAttribute("missionCondition")]
	public MissionCondition missionCondition;
	[XmlAttribute("primaryItemId")]
	public string primaryItemId;
	[XmlAttribute("primaryDiscount")]
	public int primaryDiscount;
	[XmlAttribute("primaryTime")]
	public int primaryTime;
	[XmlAttribute("secondaryItemId")]
	public string secondaryItemId;
	[XmlAttribute("secondaryDiscount")]
	public int secondaryDiscount;
	[XmlAttribute("secondaryTime")]
	public int secondaryTime;

	public OfferData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
		enabled = reader.ReadInt32();
		missionId = reader.ReadString();
		// Enums go through WriteObject and ReadObject instead of a typed write, so the read side
		// unboxes to int before casting back to the enum, and both fields must stay at these
		// positions in the two methods.
		offerType = (OfferType)(int)reader.ReadObject();
		missionCondition = (MissionCondition)(int)reader.ReadObject();
		primaryItemId = reader.ReadString();
		primaryDiscount = reader.ReadInt32();
		primaryTime = reader.ReadInt32();
		secondaryItemId = reader.ReadString();
		secondaryDiscount = reader.ReadInt32();
		secondaryTime = reader.ReadInt32();
	}

	public OfferData() { }

	public OfferData Clone()
	{
		return (OfferData)MemberwiseClone();
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.Write(enabled);
		writer.Write(missionId);
		writer.WriteObject(offerType);
		writer.WriteObject(missionCondition);
		writer.Write(primaryItemId);
		writer.Write(primaryDiscount);
		writer.Write(primaryTime);
		writer.Write(secondaryItemId);
		writer.Write(secondaryDiscount);
		writer.Write(secondaryTime);
		writer.AddToInfo(info);
	}

	/// <summary>
	/// Example: if primaryItemId names a WeaponShopItem that IsPurchased reports as bought, this
	/// returns secondaryItemId. A lookup that finds nothing, or finds a non-weapon item, falls
	/// through to primaryItemId, and with no MainSingleton the result is an empty string.
	/// </summary>
	public string itemId
	{
		get{
			if(MainSingleton.Exists) {
				ShopConfigItem primaryShopItem = MainSingleton.ShopData.ShopConfig.FindItemById(primaryItemId);
				if(primaryShopItem is WeaponShopItem && (primaryShopItem as WeaponShopItem).IsPurchased()) {
					return secondaryItemId;
				}
				return primaryItemId;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Uses the same selection rule as itemId, so discount and time stay paired with whichever item
	/// that property picks; with no MainSingleton it yields 0.
	/// </summary>
	public int discount
	{
		get{
			if(MainSingleton.Exists) {
				ShopConfigItem primaryShopItem = MainSingleton.ShopData.ShopConfig.FindItemById(primaryItemId);
				if(primaryShopItem is WeaponShopItem && (primaryShopItem as WeaponShopItem).IsPurchased()) {
					return secondaryDiscount;
				}
				return primaryDiscount;
			}
			return 0;
		}
	}

	public int time
	{
		get{
			if(MainSingleton.Exists) {
				ShopConfigItem primaryShopItem = MainSingleton.ShopData.ShopConfig.FindItemById(primaryItemId);
				if(primaryShopItem is WeaponShopItem && (primaryShopItem as WeaponShopItem).IsPurchased()) {
					return secondaryTime;
				}
				return primaryTime;
			}
			return 0;
		}
	}
}
