using UnityEngine;

/// <summary>
/// Loads assets by their path under the project ("Resources/X" is what Resources.Load finds as "X").
/// </summary>
public static class ResourcesManager
{
	private const string RESOURCES_FOLDER = "Resources/";
	private const string ASSETS_FOLDER = "Assets/";

	/// <summary>
	/// The asset at a resources path, also written from the project ("Assets/Resources/x.prefab").
	/// </summary>
	public static T Load<T>(string path) where T : Object
	{
		path = path.StartsWith(ASSETS_FOLDER) ? System.IO.Path.ChangeExtension(path.Substring(ASSETS_FOLDER.Length), null) : path;
		return Resources.Load(path.StartsWith(RESOURCES_FOLDER) ? path.Substring(RESOURCES_FOLDER.Length) : path) as T;
	}

	/// <summary>
	/// A new copy of the asset.
	/// </summary>
	public static T LoadAndInstantiateAsset<T>(string path) where T : Object
	{
		return (T)Object.Instantiate(Load<T>(path));
	}
}
