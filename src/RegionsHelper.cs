/// <summary>
/// The campaign's regions, in map order (the index is the region number from zero).
/// </summary>
public class RegionsHelper : Singleton<RegionsHelper>
{
	private RegionsConfig _config;
	private RegionPreloadImagesConfig _preloadImages;

	public RegionsConfig Config
	{
		get
		{
			if (_config == null)
			{
				_config = RegionsConfig.LoadInstance();
			}
			return _config;
		}
	}

	public RegionPreloadImagesConfig PreloadImages
	{
		get { return _preloadImages ?? (_preloadImages = RegionPreloadImagesConfig.LoadInstance()); }
	}

	public static int GetRegionsCount()
	{
		return Instance.Config.items.Count;
	}

	/// <summary>
	/// -1 for an unknown id.
	/// </summary>
	public static int RegionId2Index(string regionId)
	{
		return Instance.Config.items.FindIndex(r => r.RegionID == regionId);
	}

	/// <summary>
	/// The id of the player's current region.
	/// </summary>
	public static string GetCurrentRegion()
	{
		RegionData region = Instance.GetRegionByIndex(MainSingleton.PlayerData.CurrentRegion);
		return region != null ? region.RegionID : string.Empty;
	}

	public RegionData GetRegionByIndex(int index)
	{
		return index >= 0 && index < Config.items.Count ? Config.items[index] : null;
	}

	/// <summary>
	/// Regions are numbered from one on screen: R1 is the first.
	/// </summary>
	public RegionData GetRegionByNumber(int number)
	{
		return GetRegionByIndex(number - 1);
	}

	/// <summary>
	/// The region of the missions played in the scene.
	/// </summary>
	public RegionData GetRegionDataBySceneName(string sceneName)
	{
		MissionData mission = Singleton<MissionsHelper>.Instance.MissionDatas.Find(m => m.GetSceneName() == sceneName);
		return mission == null ? null : GetRegionByIndex(RegionId2Index(mission.RegionID));
	}

	/// <summary>
	/// Loads the region's asset packs (they are on this machine, so at once) and calls back.
	/// </summary>
	public void LoadRegionPack(RegionData regionData, System.Action onLoaded)
	{
		onLoaded();
	}
}
