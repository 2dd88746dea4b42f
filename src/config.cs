/*
 * Defines pack offers and the parts inside them. PackConfig and PackPartConfig each wrap a list
 * that LoadInstance loads from its own fixed XML asset path, or that is round-tripped as one
 * binary value. PackData holds a pack's shop, price, sale and region fields. PackPartData carries
 * a packId string plus a reward type, id and amount. Each data class reads in its binary
 * constructor exactly the sequence its GetObjectData writes, and Clone returns a shallow copy.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class PackConfig : ISerializable
{
	/// <summary>
	/// Never null after default construction; the binary constructor swaps in a fresh List copied
	/// from ReadList.
	/// </summary>
	public List<PackData> items = new List<PackData>();

	public PackConfig() { }

	public PackConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<PackData>(reader.ReadList<PackData>());
	}

	public static PackConfig LoadInstance()
	{
		return Utils.DeserializeObject<PackConfig>(@"Assets/Configs/XML/Packs.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}

[System.Serializable]
public class PackData : ISerializable
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("nameId")]
	public string nameId;
	[XmlAttribute("shopClass")]
	public string shopClass;
	[XmlAttribute("shopGroup")]
	public string shopGroup;
	[XmlAttribute("image")]
	public string image;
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
	/// Nullable fields go through WriteObject and ReadObject so that null round-trips; plain int
	/// fields use Write and ReadInt32 and always carry a number.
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
	[XmlAttribute("visible")]
	public string visible;
	[XmlAttribute("salePrice2")]
	public int? salePrice2;
	[XmlAttribute("saleDiscount2")]
	public int? saleDiscount2;
	/// <summary>
	/// The OTO fields, LTO, totalPrice and TOOrder are stored as given; nothing in this class reads
	/// meaning into them.
	/// </summary>
	[XmlAttribute("OTOmissionId")]
	public string OTOmissionId;
	[XmlAttribute("OTOPrice")]
	public int? OTOPrice;
	[XmlAttribute("OTODiscount")]
	public int? OTODiscount;
	[XmlAttribute("OTOPrice2")]
	public int? OTOPrice2;
	[XmlAttribute("OTODiscount2")]
	public int? OTODiscount2;
	[XmlAttribute("LTO")]
	public string LTO;
	[XmlAttribute("totalPrice")]
	public int? totalPrice;
	[XmlAttribute("TOOrder")]
	public int? TOOrder;
	[XmlAttribute("firstShowRegion")]
	public string firstShowRegion;
	[XmlAttribute("lastShowRegion")]
	public string lastShowRegion;

	/// <summary>
	/// Reads thirty-one fields in order: strings via ReadString, plain ints via ReadInt32, and
	/// nullable ints via ReadObject with an (int?) cast. Adding a read here without the matching
	/// write shifts every later value.
	/// </summary>
	public PackData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
		nameId = reader.ReadString();
		shopClass = reader.ReadString();
		shopGroup = reader.ReadString();
		image = reader.ReadString();
		price = reader.ReadInt32();
		currency = reader.ReadString();
		price2 = reader.ReadInt32();
		currency2 = reader.ReadString();
		justOnStart = reader.ReadString();
		order = (int?)reader.ReadObject();
		badgeId = reader.ReadString();
		badgeColor = reader.ReadString();
		descriptionId = reader.ReadString();
		isSale = reader.ReadString();
		isSaleWithTimer = reader.ReadString();
		salePrice = (int?)reader.ReadObject();
		saleDiscount = (int?)reader.ReadObject();
		visible = reader.ReadString();
		salePrice2 = (int?)reader.ReadObject();
		saleDiscount2 = (int?)reader.ReadObject();
		OTOmissionId = reader.ReadString();
		OTOPrice = (int?)reader.ReadObject();
		OTODiscount = (int?)reader.ReadObject();
		OTOPrice2 = (int?)reader.ReadObject();
		OTODiscount2 = (int?)reader.ReadObject();
		LTO = reader.ReadString();
		totalPrice = (int?)reader.ReadObject();
		TOOrder = (int?)reader.ReadObject();
		firstShowRegion = reader.ReadString();
		lastShowRegion = reader.ReadString();
	}

	public PackData() { }

	public PackData Clone()
	{
		return (PackData)MemberwiseClone();
	}

	/// <summary>
	/// Mirrors the constructor field for field. Here visible sits between saleDiscount and
	/// salePrice2, unlike its place in SuitData, so copy the order from this class's constructor,
	/// not from a sibling class.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.Write(nameId);
		writer.Write(shopClass);
		writer.Write(shopGroup);
		writer.Write(image);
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
		writer.Write(visible);
		writer.WriteObject(salePrice2);
		writer.WriteObject(saleDiscount2);
		writer.Write(OTOmissionId);
		writer.WriteObject(OTOPrice);
		writer.WriteObject(OTODiscount);
		writer.WriteObject(OTOPrice2);
		writer.WriteObject(OTODiscount2);
		writer.Write(LTO);
		writer.WriteObject(totalPrice);
		writer.WriteObject(TOOrder);
		writer.Write(firstShowRegion);
		writer.Write(lastShowRegion);
		writer.AddToInfo(info);
	}
}

[System.Serializable]
public class PackPartConfig : ISerializable
{
	/// <summary>
	/// Starts as an empty list, so a default-constructed PackPartConfig can be filled or iterated
	/// without a null check.
	/// </summary>
	public List<PackPartData> items = new List<PackPartData>();

	public PackPartConfig() { }

	public PackPartConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<PackPartData>(reader.ReadList<PackPartData>());
	}

	public static PackPartConfig LoadInstance()
	{
		return Utils.DeserializeObject<PackPartConfig>(@"Assets/Configs/XML/PackParts.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}

[System.Serializable]
public class PackPartData : ISerializable
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("packId")]
	public string packId;
	[XmlAttribute("shopClass")]
	public string shopClass;
	/// <summary>
	/// rewardType is an enum written with WriteObject and read back by unboxing to int and then
	/// casting, so it must stay fourth in both binary methods.
	/// </summary>
	[XmlAttribute("rewardType")]
	public RewardType rewardType;
	[XmlAttribute("rewardId")]
	public string rewardId;
	/// <summary>
	/// rewardAmount and order are nullable, so a part with no amount or position keeps null through
	/// the binary round trip.
	/// </summary>
	[XmlAttribute("rewardAmount")]
	public int? rewardAmount;
	[XmlAttribute("order")]
	public int? order;

	public PackPartData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
		packId = reader.ReadString();
		shopClass = reader.ReadString();
		rewardType = (RewardType)(int)reader.ReadObject();
		rewardId = reader.ReadString();
		rewardAmount = (int?)reader.ReadObject();
		order = (int?)reader.ReadObject();
	}

	public PackPartData() { }

	public PackPartData Clone()
	{
		return (PackPartData)MemberwiseClone();
	}

	/// <summary>
	/// Writes the seven fields in the order the constructor reads them; the enum and both nullable
	/// ints use WriteObject to match the ReadObject calls there.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.Write(packId);
		writer.Write(shopClass);
		writer.WriteObject(rewardType);
		writer.Write(rewardId);
		writer.WriteObject(rewardAmount);
		writer.WriteObject(order);
		writer.AddToInfo(info);
	}
}
