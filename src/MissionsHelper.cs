using System.Collections.Generic;

/// <summary>
/// The missions and heroic events configs, and lookups over them.
/// </summary>
public class MissionsHelper : Singleton<MissionsHelper>
{
	private MissionsConfig _missionConfig;
	private HeroicEventsConfig _heroicEventsConfig;
	private HeroicMissionsConfig _heroicMissionsConfig;
	private BuffsConfig _buffsConfig;
	private MapIconsConfig _mapIconsConfig;

	public MissionsConfig MissionConfig
	{
		get { return _missionConfig ?? (_missionConfig = Utils.DeserializeObject<MissionsConfig>("Assets/Configs/XML/Missions.xml")); }
	}

	public HeroicEventsConfig HeroicEventsConfig
	{
		get { return _heroicEventsConfig ?? (_heroicEventsConfig = Utils.DeserializeObject<HeroicEventsConfig>("Assets/Configs/XML/HeroicEvents.xml")); }
	}

	public HeroicMissionsConfig HeroicMissionsConfig
	{
		get { return _heroicMissionsConfig ?? (_heroicMissionsConfig = Utils.DeserializeObject<HeroicMissionsConfig>("Assets/Configs/XML/HeroicMissions.xml")); }
	}

	public BuffsConfig BuffsConfig
	{
		get { return _buffsConfig ?? (_buffsConfig = Utils.DeserializeObject<BuffsConfig>("Assets/Configs/XML/Buffs.xml")); }
	}

	public MapIconsConfig MapIconsConfig
	{
		get { return _mapIconsConfig ?? (_mapIconsConfig = Utils.DeserializeObject<MapIconsConfig>("Assets/Configs/XML/MapIcons.xml")); }
	}

	public List<MissionData> MissionDatas
	{
		get { return MissionConfig.items; }
	}

	/// <summary>
	/// The missions of a region, by region number from zero.
	/// </summary>
	public List<MissionData> GetMissionsData(int region)
	{
		RegionData regionData = Singleton<RegionsHelper>.Instance.GetRegionByIndex(region);
		return MissionDatas.FindAll(m => regionData != null && m.RegionID == regionData.RegionID);
	}

	public List<MissionData> GetMissionsData(int region, MissionClass missionClass, WeaponType weaponType)
	{
		RegionData regionData = Singleton<RegionsHelper>.Instance.GetRegionByIndex(region);
		return GetMissionsData(regionData != null ? regionData.RegionID : null, missionClass, weaponType);
	}

	/// <summary>
	/// The missions of a track (class and weapon) in a region, in campaign order.
	/// </summary>
	public List<MissionData> GetMissionsData(string regionId, MissionClass missionClass, WeaponType weaponType)
	{
		return GetMissionsData(missionClass, weaponType).FindAll(m => m.RegionID == regionId);
	}

	/// <summary>
	/// The missions of a track in every region; weapon NONE takes the class's missions of any weapon.
	/// </summary>
	public List<MissionData> GetMissionsData(MissionClass missionClass, WeaponType weaponType)
	{
		return MissionDatas.FindAll(m => m.Class == missionClass && (weaponType == WeaponType.NONE || (m.WeaponTypes.Length > 0 && m.WeaponTypes[0] == weaponType)));
	}

	public bool HasMissions(string regionId)
	{
		return MissionDatas.Exists(m => m.RegionID == regionId);
	}

	/// <summary>
	/// The current region's grind missions take turns, one a win.
	/// </summary>
	public MissionData GetNextGrindMission()
	{
		int region = MainSingleton.PlayerData.CurrentRegion;
		List<MissionData> grind = GetMissionsData(region).FindAll(m => m.Class == MissionClass.GRIND);
		return grind.Count == 0 ? null : grind[MainSingleton.LevelProgression.GrindProgressForRegion(region).WinAmount % grind.Count];
	}

	/// <summary>
	/// A mission of a locked region cannot be played yet.
	/// </summary>
	public static bool IsLocked(MissionData mission, int region)
	{
		return MainSingleton.LevelProgression.IsRegionLocked(region);
	}

	/// <summary>
	/// Whether no region the missions are in is open yet.
	/// </summary>
	public static bool AreAllMissionsLocked()
	{
		return Instance.MissionDatas.TrueForAll(m => MainSingleton.LevelProgression.IsRegionLocked(RegionsHelper.RegionId2Index(m.RegionID)));
	}
}
