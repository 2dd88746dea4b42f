// Stand-in for the Unity engine (UnityEngine.Application). The data folder and the save folder are
// settings: the environment variables UNITY_DATA_PATH and UNITY_PERSISTENT_DATA_PATH, read at each use.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public const string DataPathVariable = "UNITY_DATA_PATH";
		public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

		/// <summary>
		/// The project's Assets folder: the setting, else the nearest Assets folder above the working
		/// folder or the program.
		/// </summary>
		public static string dataPath
		{
			get
			{
				string setting = Environment.GetEnvironmentVariable(DataPathVariable);
				if (!string.IsNullOrEmpty(setting)) return setting;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				{
					for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
					{
						string assets = Path.Combine(dir.FullName, "Assets");
						if (Directory.Exists(Path.Combine(assets, "Configs"))) return assets;
					}
				}
				return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}

		/// <summary>
		/// The save folder: the setting, else a folder under the user's home. It is created on first use.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-save");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// The device's network: reachable unless a test or the host says otherwise.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// True as the game runs; a test of an editor tool may set edit mode (false).
		/// </summary>
		public static bool isPlaying { get; set; } = true;

		public static bool isEditor
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// At the end of the frame, destroys the current scene's objects, except those kept with
		/// DontDestroyOnLoad, and builds the named one.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.PendingScene = name;
		}
	}
}
