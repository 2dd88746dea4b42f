using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;

/// <summary>
/// Storyline entry, loaded from Storyline.xml. The binary layout is the field order of the constructor and GetObjectData.
/// </summary>
[System.Serializable]
public class StorylineData : ISerializable
{
	[XmlAttribute("id")]
	public string id;

	public StorylineData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
	}

	public StorylineData() { }

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.AddToInfo(info);
	}
}
