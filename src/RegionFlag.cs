using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;

/// <summary>
/// Flag of a region, loaded from RegionFlags.xml. The binary layout is the field order of the constructor and GetObjectData.
/// </summary>
[System.Serializable]
public class RegionFlag : ISerializable
{
	[XmlAttribute("id")]
	public string id;

	public RegionFlag(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
	}

	public RegionFlag() { }

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.AddToInfo(info);
	}
}
