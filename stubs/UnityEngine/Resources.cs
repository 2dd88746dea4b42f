// Stand-in for the Unity engine (UnityEngine.Resources and TextAsset): assets are files under
// Assets/Resources in the data folder. A .prefab file loads as a GameObject template (see
// PrefabLoader); a .xml, .txt or .bytes file as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }

		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		/// <summary>
		/// Null when nothing is there; the same asset object for every load of a path.
		/// </summary>
		public static Object Load(string path)
		{
			Object asset;
			if (s_Loaded.TryGetValue(path, out asset)) return asset;
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			if (File.Exists(basePath + ".prefab"))
			{
				asset = PrefabLoader.Load(File.ReadAllText(basePath + ".prefab"), path + ".prefab");
			}
			foreach (string extension in s_TextExtensions)
			{
				if (asset == null && File.Exists(basePath + extension))
				{
					byte[] bytes = File.ReadAllBytes(basePath + extension);
					asset = new TextAsset { name = Path.GetFileName(path), bytes = bytes, text = File.ReadAllText(basePath + extension) };
					break;
				}
			}
			if (asset != null)
			{
				s_Loaded[path] = asset;
			}
			return asset;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// The editor's load by project path ("Assets/Regions/x.prefab"), from the data folder.
		/// </summary>
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			return Load(Path.Combine("..", Path.ChangeExtension(assetPath.Substring("Assets/".Length), null)), type);
		}

		internal static void ClearCache()
		{
			s_Loaded.Clear();
		}
	}
}
