using UnityEngine;

/// <summary>
/// The campaign map: the missions screen over the current region's map (prefab view Maps/RegionID,
/// with the icon joints), under the map camera. Child: MapCamera.
/// </summary>
public class MapView : BaseView
{
	public MapCamera mapCamera;
	private GameObject _regionMap;
	private string _regionTitle = string.Empty;
	private bool _regionHidden;

	private void Awake()
	{
		if (mapCamera == null)
		{
			mapCamera = GetComponentInChildren<MapCamera>();
		}
	}

	public string RegionTitle
	{
		get { return _regionTitle; }
	}

	public bool IsRegionHidden
	{
		get { return _regionHidden; }
	}

	public override void EnableView(bool enable, MapFlowScript.TypeView type, object param)
	{
		if (enable)
		{
			MissionsScreen.Open();
		}
		else if (MainSingleton.NUI.screen is MissionsScreen && MainSingleton.NUI.screen.IsOpen)
		{
			MainSingleton.NUI.screen.Close();
		}
	}

	/// <summary>
	/// Shows the region's map in place of the last one; container becomes it.
	/// </summary>
	public void SwitchRegion(RegionData regionData, ref GameObject container)
	{
		if (_regionMap == null || _regionMap.name != regionData.RegionID)
		{
			if (_regionMap != null)
			{
				Destroy(_regionMap);
			}
			GameObject prefab = Resources.Load("Maps/" + regionData.RegionID) as GameObject;
			_regionMap = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject();
			_regionMap.name = regionData.RegionID;
			_regionMap.transform.parent = transform;
		}
		container = _regionMap;
	}

	/// <summary>
	/// Draws the region's background map again.
	/// </summary>
	public void RefreshBackgroundMap(RegionData regionData)
	{
		if (_regionMap != null)
		{
			_regionMap.SetActive(!_regionHidden);
		}
	}

	/// <summary>
	/// Hides the map of a locked (or not downloaded) region and shows its campaign title.
	/// </summary>
	public void RegionLocked(int regionIndex, bool hidden, string title)
	{
		_regionHidden = hidden;
		_regionTitle = title;
		if (_regionMap != null)
		{
			_regionMap.SetActive(!hidden);
		}
	}
}
