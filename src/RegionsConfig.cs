/*
 * Wraps the RegionData list. It is loaded by LoadInstance from a fixed XML asset path or
 * round-tripped as one binary list value, with the read copying into a new List. Default
 * construction leaves an empty, non-null list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class RegionsConfig : ISerializable
{
	public List<RegionData> items = new List<RegionData>();

	public RegionsConfig() { }

	public RegionsConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<RegionData>(reader.ReadList<RegionData>());
	}

	public static RegionsConfig LoadInstance()
	{
		return Utils.DeserializeObject<RegionsConfig>(@"Assets/Configs/XML/Regions.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}
