/// <summary>
/// The campaign's regions, in map order (the index is the region number from zero).
/// </summary>
public class RegionsHelper : Singleton<RegionsHelper>
{
	private RegionsConfig _config;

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
}
