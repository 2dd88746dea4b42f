/*
 * Holds the list of RegionPreloadImages entries, loaded by LoadInstance from a fixed XML asset
 * path via Utils.DeserializeObject. The binary path writes the whole list as a single value and
 * reads it back into a freshly allocated List. A default-constructed instance starts with an empty
 * list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class RegionPreloadImagesConfig : ISerializable
{
	public List<RegionPreloadImages> items = new List<RegionPreloadImages>();

	public RegionPreloadImagesConfig() { }

	public RegionPreloadImagesConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<RegionPreloadImages>(reader.ReadList<RegionPreloadImages>());
	}

	public static RegionPreloadImagesConfig LoadInstance()
	{
		return Utils.DeserializeObject<RegionPreloadImagesConfig>(@"Assets/Configs/XML/RegionPreloadImages.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}
