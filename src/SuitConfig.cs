/*
 * Defines the suit item list and its entries. SuitConfig loads the whole list from a fixed XML
 * asset path or round-trips it as one binary value. Each SuitData carries a suit piece's display,
 * model, attribute, shop price, sale and region fields. Both binary paths of SuitData walk the
 * fields in one fixed order, so the constructor and GetObjectData must be edited together. Clone
 * returns a shallow copy.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class SuitConfig : ISerializable
{
	/// <summary>
	/// Starts empty so a default-constructed config never holds a null list; the binary constructor
	/// replaces it with a copy of what ReadList returns.
	/// </summary>
	public List<SuitData> items = new List<SuitData>();

	public SuitConfig() { }

	public SuitConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<SuitData>(reader.ReadList<SuitData>());
	}

	public static SuitConfig LoadInstance()
	{
		return Utils.DeserializeObject<SuitConfig>(@"Assets/Configs/XML/SuitItems.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}

[System.Serializable]
public class SuitData : ISerializable
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("nameId")]
	public string nameId;
	[XmlAttribute("pieceType")]
	public SuitPieceType pieceType;
	[XmlAttribute("outfitId")]
	public string outfitId;
	/// <summary>
	/// visible, justOnStart, isSale and isSaleWithTimer are kept as raw strings; nothing in this
	/// class converts them to bools.
	/// </summary>
	[XmlAttribute("visible")]
	public string visible;
	[XmlAttribute("modelPath")]
	public string modelPath;
	[XmlAttribute("iconPath")]
	public string iconPath;
	[XmlAttribute("attributeType1")]
	public SuitAttributeType attributeType1;
	[XmlAttribute("attributeValue1")]
	public int attributeValue1;
	[XmlAttribute("attributeType2")]
	public SuitAttributeType attributeType2;
	[XmlAttribute("attributeValue2")]
	public int attributeValue2;
	[XmlAttribute("shopClass")]
	public string shopClass;
	[XmlAttribute("shopGroup")]
	public string shopGroup;
	[XmlAttribute("price")]
	public int price;
	[XmlAttribute("currency")]
	public string currency;
	[XmlAttribute("price2")]
	public int price2;
	[XmlAttribute("currency2")]
	public string currency2;
	[XmlAttribute("justOnStart")]
	public string justOnStart;
	/// <summary>
	/// The binary path boxes this through WriteObject and reads it back with an (int?) cast, so a
	/// null value survives the round trip, which ReadInt32 could not carry.
	/// </summary>
	[XmlAttribute("order")]
	public int? order;
	[XmlAttribute("badgeId")]
	public string badgeId;
	[XmlAttribute("badgeColor")]
	public string badgeColor;
	[XmlAttribute("descriptionId")]
	public string descriptionId;
	[XmlAttribute("isSale")]
	public string isSale;
	[XmlAttribute("isSaleWithTimer")]
	public string isSaleWithTimer;
	[XmlAttribute("salePrice")]
	public int? salePrice;
	[XmlAttribute("saleDiscount")]
	public int? saleDiscount;
	[XmlAttribute("flagId")]
	public string flagId;
	[XmlAttribute("firstShowRegion")]
	public string firstShowRegion;
	[XmlAttribute("lastShowRegion")]
	public string lastShowRegion;
	[XmlAttribute("indirectPurchaseID")]
	public string indirectPurchaseID;

	public SuitData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
		nameId = reader.ReadString();
		// Enum fields are read as objects and unboxed to int before the enum cast, matching the
		// WriteObject calls at the same positions in GetObjectData.
		pieceType = (SuitPieceType)(int)reader.ReadObject();
		outfitId = reader.ReadString();
		visible = reader.ReadString();
		modelPath = reader.ReadString();
		iconPath = reader.ReadString();
		attributeType1 = (SuitAttributeType)(int)reader.ReadObject();
		attributeValue1 = reader.ReadInt32();
		attributeType2 = (SuitAttributeType)(int)reader.ReadObject();
		attributeValue2 = reader.ReadInt32();
		shopClass = reader.ReadString();
		shopGroup = reader.ReadString();
		price = reader.ReadInt32();
		currency = reader.ReadString();
		price2 = reader.ReadInt32();
		currency2 = reader.ReadString();
		justOnStart = reader.ReadString();
		// order, salePrice and saleDiscount use ReadObject because they are nullable; casting a
		// null object to int? gives null rather than throwing.
		order = (int?)reader.ReadObject();
		badgeId = reader.ReadString();
		badgeColor = reader.ReadString();
		descriptionId = reader.ReadString();
		isSale = reader.ReadString();
		isSaleWithTimer = reader.ReadString();
		salePrice = (int?)reader.ReadObject();
		saleDiscount = (int?)reader.ReadObject();
		flagId = reader.ReadString();
		firstShowRegion = reader.ReadString();
		lastShowRegion = reader.ReadString();
		indirectPurchaseID = reader.ReadString();
	}

	public SuitData() { }

	public SuitData Clone()
	{
		return (SuitData)MemberwiseClone();
	}

	/// <summary>
	/// Writes the fields in the exact sequence the constructor reads them. A new field must go at
	/// the same position in both methods, or every later value lands in the wrong field.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.Write(nameId);
		writer.WriteObject(pieceType);
		writer.Write(outfitId);
		writer.Write(visible);
		writer.Write(modelPath);
		writer.Write(iconPath);
		writer.WriteObject(attributeType1);
		writer.Write(attributeValue1);
		writer.WriteObject(attributeType2);
		writer.Write(attributeValue2);
		writer.Write(shopClass);
		writer.Write(shopGroup);
		writer.Write(price);
		writer.Write(currency);
		writer.Write(price2);
		writer.Write(currency2);
		writer.Write(justOnStart);
		writer.WriteObject(order);
		writer.Write(badgeId);
		writer.Write(badgeColor);
		writer.Write(descriptionId);
		writer.Write(isSale);
		writer.Write(isSaleWithTimer);
		writer.WriteObject(salePrice);
		writer.WriteObject(saleDiscount);
		writer.Write(flagId);
		writer.Write(firstShowRegion);
		writer.Write(lastShowRegion);
		writer.Write(indirectPurchaseID);
		writer.AddToInfo(info);
	}
}
