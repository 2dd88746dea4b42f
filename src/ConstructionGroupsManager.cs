/*
 * Holds fixed asset-path constants and a struct carrying one mesh asset name.
 * DecorationFactory.Instantiate loads that name as an asset path.
 */
using UnityEngine;

public static class ConstructionGroupsManager
{
	public struct ConstructionInfo
	{
		public string MeshAssetName;

		public ConstructionInfo(string meshAssetName)
		{
			MeshAssetName = meshAssetName;
		}
	}

	public const string ConstructionDescriptionPath = "Assets/Configs/XML/ConstructionsDescriptions.xml";

	public const string DecorationsPath = "Assets/Regions/Shared/Decorations";

	public const string RegionsPathRoot = "Assets/Regions";

	public const string HiddenAssetsFolder = "Hidden";

	public const string ConsturctionsAssetsFolder = "ConstructionsAssets";

	public const string ConsturctionsPrefabsFolder = "ConstructionsAutoPrefabs";
}
