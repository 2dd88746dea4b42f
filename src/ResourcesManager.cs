using UnityEngine;

/// <summary>
/// Loads assets by their path under the project ("Resources/X" is what Resources.Load finds as "X").
/// </summary>
public static class ResourcesManager
{
	private const string RESOURCES_FOLDER = "Resources/";

	public static T Load<T>(string path) where T : Object
	{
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
