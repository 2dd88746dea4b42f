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
	[XmlAttribute("textId")]
	public string textId;
	[XmlAttribute("speakerId")]
	public string speakerId;
	[XmlAttribute("regionId")]
	public string regionId;

	public StorylineData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
		regionId = reader.ReadString();
		speakerId = reader.ReadString();
		textId = reader.ReadString();
	}

	public StorylineData() { }

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.Write(regionId);
		writer.Write(speakerId);
		writer.Write(textId);
		writer.AddToInfo(info);
	}
}
