using System;
using UnityEngine;

/// <summary>
/// The region picker of the missions screen: the region's name and arrows to the neighbours
/// (Up/RegionLabel, Up/PrevButton, Up/NextButton), and the right panel's Locked or Unlocked part.
/// </summary>
public class RegionSelector
{
	private Transform _up;
	private Transform _right;
	private Action<RegionData> _onSetRegion;
	private UILabel _regionLabel;
	private GameObject _nextButton;

	public int selectedRegion;

	public bool isSelectedRegionLocked
	{
		get { return MainSingleton.LevelProgression.IsRegionLocked(selectedRegion); }
	}

	/// <summary>
	/// Whether the next region's arrow blinks: it was opened and not visited yet.
	/// </summary>
	public bool IsBlinking
	{
		get; private set;
	}

	public void Init(NUIElement screen, string upPath, string rightPath, Action<RegionData> onSetRegion)
	{
		_up = screen.transform.Find(upPath.TrimEnd('/'));
		_right = screen.transform.Find(rightPath.TrimEnd('/'));
		_onSetRegion = onSetRegion;
		_regionLabel = Util.FindComponentInChilds<UILabel>(_up, "RegionLabel");
		_nextButton = _up.Find("NextButton").gameObject;
		Util.FindComponentInChilds<UIBaseButton>(_up, "PrevButton").onClick = () => OnChangeRegion(selectedRegion - 1);
		Util.FindComponentInChilds<UIBaseButton>(_up, "NextButton").onClick = () => OnChangeRegion(selectedRegion + 1);
		Util.FindComponentInChilds<UISimpleButton>(_up, "PrevButton").SetText(Zenmetor.Localization.Strings.GetString("PREV"));
		Util.FindComponentInChilds<UISimpleButton>(_up, "NextButton").SetText(Zenmetor.Localization.Strings.GetString("NEXT"));
	}

	/// <summary>
	/// Selects a region by number from zero; numbers past the ends are ignored.
	/// </summary>
	public void OnChangeRegion(int regionIndex)
	{
		if (regionIndex >= 0 && regionIndex < RegionsHelper.GetRegionsCount() && regionIndex != selectedRegion)
		{
			SetRegion(regionIndex);
		}
	}

	public void SetRegion(int regionIndex)
	{
		SetRegion(Singleton<RegionsHelper>.Instance.GetRegionByIndex(regionIndex));
	}

	public void SetRegion(RegionData regionData)
	{
		selectedRegion = RegionsHelper.RegionId2Index(regionData.RegionID);
		_regionLabel.text = "R" + (selectedRegion + 1) + " " + regionData.Name;
		if (IsBlinking && MainSingleton.LevelProgression.WasRegionMarkAsUnlocked(selectedRegion))
		{
			IsBlinking = false;
		}
		_onSetRegion(regionData);
	}

	/// <summary>
	/// Shows the Locked part of the right panel for a locked region, else the Unlocked part.
	/// </summary>
	public void SetRegionLocked(bool locked)
	{
		_right.Find("Locked").gameObject.SetActive(locked);
		_right.Find("Unlocked").gameObject.SetActive(!locked);
	}

	/// <summary>
	/// Makes the next region's arrow blink when that region is open but not marked as visited.
	/// </summary>
	public void SetRegionBlink()
	{
		int next = selectedRegion + 1;
		IsBlinking = next < RegionsHelper.GetRegionsCount() && !MainSingleton.LevelProgression.IsRegionLocked(next)
			&& !MainSingleton.LevelProgression.WasRegionMarkAsUnlocked(next);
		_nextButton.GetComponentInChildren<UISprite>().color = IsBlinking ? Color.yellow : Color.white;
	}
}
