using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;

/// <summary>
/// Storyline speaker, loaded from Speakers.xml. The binary layout is the field order of the constructor and GetObjectData.
/// </summary>
[System.Serializable]
public class SpeakerData : ISerializable
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("nameId")]
	public string nameId;

	public SpeakerData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
		nameId = reader.ReadString();
	}

	public SpeakerData() { }

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.Write(nameId);
		writer.AddToInfo(info);
	}
}
