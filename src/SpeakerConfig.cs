/*
 * Holds the SpeakerData list. LoadInstance reads it from a fixed XML asset path through
 * Utils.DeserializeObject, and the binary constructor copies the list returned by ReadList into a
 * new List. A default-constructed instance has an empty list rather than null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class SpeakerConfig : ISerializable
{
	public List<SpeakerData> items = new List<SpeakerData>();

	public SpeakerConfig() { }

	public SpeakerConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<SpeakerData>(reader.ReadList<SpeakerData>());
	}

	public static SpeakerConfig LoadInstance()
	{
		return Utils.DeserializeObject<SpeakerConfig>(@"Assets/Configs/XML/Speakers.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}
