using System.Collections.Generic;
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

	/// <summary>
	/// The asset packs the region's levels need.
	/// </summary>
	public IList<string> GetDependancies()
	{
		return AssetBundlePacksProvider.GetAllPacksForEntity(RegionID);
	}

	public bool ArePacksForRegionReadyOrLoaded()
	{
		return AssetBundlePacksProvider.ArePacksAlreadyLoaded(AssetBundlePacksProvider.GetPackUrlsForPacks(GetDependancies()));
	}

	/// <summary>
	/// The images shown for the region while it is locked or not downloaded.
	/// </summary>
	public RegionPreloadImages RegionPreloadImages
	{
		get { return Singleton<RegionsHelper>.Instance.PreloadImages.items.Find(i => i.regionId == RegionID); }
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		var writer = SerializationWriter.GetWriter();
		writer.Write(RegionID);
		writer.Write(Name);
		writer.Write(RightPanelDesc);
		writer.AddToInfo(info);
	}
}
