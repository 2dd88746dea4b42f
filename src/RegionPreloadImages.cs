using System.Runtime.Serialization;
using System.Xml.Serialization;
using FastSerializer;

/// <summary>
/// Images preloaded for a region, loaded from RegionPreloadImages.xml. The binary layout is the field order of the constructor and GetObjectData.
/// </summary>
[System.Serializable]
public class RegionPreloadImages : ISerializable
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("regionId")]
	public string regionId;

	public RegionPreloadImages(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		id = reader.ReadString();
		regionId = reader.ReadString();
	}

	public RegionPreloadImages() { }

	/// <summary>
	/// The picture from the region's packs; art is not shipped, so it is a blank placeholder.
	/// </summary>
	public UnityEngine.Texture ImageTexture
	{
		get { return new UnityEngine.Texture { name = id }; }
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(id);
		writer.Write(regionId);
		writer.AddToInfo(info);
	}
}
