/*
 * Holds inspector-set display settings for upgrade tree nodes: per-type icon, background and scale
 * entries, plus shared colors for button and icon states. GetSetting returns the entry for a type
 * from a dictionary built lazily.
 */
using System;
using System.Linq;
using UnityEngine;

public class UpgradeNodesSettings : MonoBehaviour
{
	[Serializable]
	public class UpgradeTypeSetting
	{
		public UpgradeTreeData.UpgradeType type;

		public string iconName = "HUDIconScan";

		public string iconLockName = "HUDIconScan";

		public string iconBackName = "Dogtag_upgrade";

		public string iconBackLockName = "Dogtag_upgrade_locked";

		public Color backColor = Color.red;

		public float scaleSelected = 1f;

		public float scale = 1f;

		public float iconScale = 1f;
	}

	public UpgradeTypeSetting[] settings;

	public Color btLockedOutlineColor = Color.grey;

	public Color btUpgradedOutlineColor = Color.white;

	public Color btAvailableOutlineColor = Color.white;

	public Color btLockedColor = Color.grey;

	public Color btUpgradedColor = Color.blue;

	public Color btFailedColor = Color.red;

	public Color upgradeLockedBackColor = Color.grey;

	public Color iconTap2FireColor = Color.blue;

	public Color iconHealthColor = Color.red;

	private System.Collections.Generic.Dictionary<UpgradeTreeData.UpgradeType, UpgradeTypeSetting> _map;

	public UpgradeTypeSetting GetSetting(UpgradeTreeData.UpgradeType type)
	{
		if(_map == null)
		{
			// Built on the first call. ToDictionary throws if two entries share a type, and later
			// edits to settings are not picked up.
			_map = settings.ToDictionary((UpgradeTypeSetting s) => s.type);
		}
		// Throws KeyNotFoundException for a type that has no entry.
		return _map[type];
	}
}
