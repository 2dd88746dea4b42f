/*
 * Wraps the StorylineData list, which LoadInstance loads from a fixed XML asset path through
 * Utils.DeserializeObject. GetObjectData writes the whole list as one value and the binary
 * constructor reads it back into a fresh List. Default construction yields an empty, non-null
 * list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class StorylineConfig : ISerializable
{
	public List<StorylineData> items = new List<StorylineData>();

	public StorylineConfig() { }

	public StorylineConfig(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		items = new List<StorylineData>(reader.ReadList<StorylineData>());
	}

	public static StorylineConfig LoadInstance()
	{
		return Utils.DeserializeObject<StorylineConfig>(@"Assets/Configs/XML/Storyline.xml");
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(items);
		writer.AddToInfo(info);
	}
}
