using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;

/// <summary>
/// Region of the campaign map, loaded from Regions.xml. The binary layout is the field order of the constructor and GetObjectData.
/// </summary>
[System.Serializable]
public class RegionData : ISerializable
{
	[XmlAttribute("RegionID")]
	public string RegionID;
	[XmlAttribute("Name")]
	public string Name;
	[XmlAttribute("RightPanelDesc")]
	public string RightPanelDesc;

	public RegionData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		RegionID = reader.ReadString();
		Name = reader.ReadString();
		RightPanelDesc = reader.ReadString();
	}

	public RegionData() { }

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(RegionID);
		writer.Write(Name);
		writer.Write(RightPanelDesc);
		writer.AddToInfo(info);
	}
}
