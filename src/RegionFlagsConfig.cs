/*
 * Wraps a list of RegionFlag entries. LoadInstance deserializes it from a fixed XML asset path
 * through Utils.DeserializeObject, and the binary path writes the whole list as one value. The
 * field initializer gives a default-constructed instance an empty list, not null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class RegionFlagsConfig : ISerializable
{
	public List<RegionFlag> items = new List<RegionFlag>();

	public RegionFlagsConfig() { }

	public RegionFlagsConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<RegionFlag>(reader.ReadList<RegionFlag>());
	}

	public static RegionFlagsConfig LoadInstance()
	{
		return Utils.DeserializeObject<RegionFlagsConfig>(@"Assets/Configs/XML/RegionFlags.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}
