/*
 * Holds a named, versioned record whose fields map to XML attributes and also pass through the
 * FastSerializer binary path, where the constructor reads the fields in exactly the order
 * GetObjectData writes them; Clone returns a shallow copy.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using FastSerializer;
using UnityEngine;

[System.Serializable]
public class FeatureData : ISerializable
{
	[XmlAttribute("name")]
	public string name;
	[XmlAttribute("version")]
	public int version;

	public FeatureData(SerializationInfo info, StreamingContext context)
	{
		var reader = SerializationReader.GetReader(info);
		name = reader.ReadString();
		version = reader.ReadInt32();
	}

	public FeatureData() { }

	public FeatureData Clone()
	{
		return (FeatureData)MemberwiseClone();
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(name);
		writer.Write(version);
		writer.AddToInfo(info);
	}
}
