using System;
using UnityEngine;

/// <summary>
/// An icon on the campaign map that selects a track (class and weapon). Children: Back, Icon
/// (UISprite), Label (the text of updateTextDelegate, such as a heroic countdown).
/// </summary>
public class MapIcon : NUIElement
{
	public UISprite _icon;
	public UISprite _back;
	public Action<MapIcon> onClick;
	public Func<string> updateTextDelegate;

	private UILabel _label;
	private bool _enabled = true;
	private bool _selected;

	public MissionClass missionClass
	{
		get; private set;
	}

	public WeaponType weaponType
	{
		get; private set;
	}

	public MapView mapView
	{
		get; private set;
	}

	public bool selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			_back.color = value ? Color.yellow : Color.white;
		}
	}

	private void Awake()
	{
		GetComponent(ref _icon, "Icon");
		GetComponent(ref _back, "Back");
		GetComponent(ref _label, "Label");
	}

	public void Init(MissionClass missionClass, WeaponType weaponType, MapView mapView, string iconSpriteName)
	{
		this.missionClass = missionClass;
		this.weaponType = weaponType;
		this.mapView = mapView;
		SetIcon(iconSpriteName);
	}

	public void SetIcon(string spriteName)
	{
		_icon.spriteName = spriteName;
	}

	/// <summary>
	/// A disabled icon is greyed and ignores taps.
	/// </summary>
	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;
		_icon.color = enabled ? Color.white : Color.grey;
	}

	public bool IsEnabled
	{
		get { return _enabled; }
	}

	private void Update()
	{
		_label.text = updateTextDelegate != null ? updateTextDelegate() : string.Empty;
	}

	private void OnClick()
	{
		if (_enabled && onClick != null)
		{
			onClick(this);
		}
	}
}
