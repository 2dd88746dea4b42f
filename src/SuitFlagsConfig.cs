/*
 * Holds the SuitFlag list. It is loaded by LoadInstance from a fixed XML asset path through
 * Utils.DeserializeObject, or written and read back as one binary list value that is copied into a
 * new List. Default construction gives an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class SuitFlagsConfig : ISerializable
{
	public List<SuitFlag> items = new List<SuitFlag>();

	public SuitFlagsConfig() { }

	public SuitFlagsConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<SuitFlag>(reader.ReadList<SuitFlag>());
	}

	public static SuitFlagsConfig LoadInstance()
	{
		return Utils.DeserializeObject<SuitFlagsConfig>(@"Assets/Configs/XML/SuitFlags.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}
