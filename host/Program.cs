// The start: plays Unity's part. It sets the data and save folders, creates the game's boot object
// and the first scene (the map), builds each scene the game loads the way the scene file would,
// runs frames, and reads commands on standard input, one a line:
//   frames N     run N frames
//   click PATH   tap the active object at PATH (as NGUI does), then run a frame
//   dump [PATH]  print the active hierarchy, or the part under PATH, with each label's text
//   send MESSAGE [RESULT]  send a game message as the level's content would (its blockings and
//                the player are not written), e.g. "send ConditionMet MissionWin", then run a frame
//   quit         end
// The save folder is the first argument, else the UNITY_PERSISTENT_DATA_PATH setting, else a folder
// under the user's home.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		Boot(args);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Execute(line))
			{
				return 0;
			}
		}
		return 0;
	}

	public static void Boot(string[] args)
	{
		Environment.SetEnvironmentVariable(Application.DataPathVariable, Application.dataPath);
		if (args.Length > 0)
		{
			Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, Path.GetFullPath(args[0]));
		}
		Console.WriteLine("Data folder: " + Application.dataPath);
		Console.WriteLine("Save folder: " + Application.persistentDataPath);

		Engine.SceneBuilder = BuildScene;
		MainSingleton boot = MainSingleton.Instance;
		BuildScene(Loading.MAP_SCENE);
		Engine.RunFrame(FrameTime);
		Console.WriteLine("Started " + boot.name + ". Commands: frames N, click PATH, dump [PATH], send MESSAGE [RESULT], quit");
	}

	/// <summary>
	/// Runs one command line; false for quit.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string argument = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0])
		{
			case "frames":
				int count;
				if (!int.TryParse(argument, out count)) count = 1;
				for (int i = 0; i < count; i++)
				{
					Engine.RunFrame(FrameTime);
				}
				Console.WriteLine("Ran " + count + " frames, time " + Time.time.ToString("0.00") + " s");
				break;
			case "click":
				GameObject target = argument == null ? null : GameObject.Find(argument);
				if (target == null || !UICamera.Tap(target))
				{
					Console.WriteLine("Nothing to click at " + argument);
					break;
				}
				Console.WriteLine("Clicked " + argument);
				Engine.RunFrame(FrameTime);
				break;
			case "dump":
				Dump(argument);
				break;
			case "send":
				string[] message = (argument ?? string.Empty).Split(' ');
				GameMessenger.Messages name;
				ResultConditionType result = ResultConditionType.MissionWin;
				if (!Enum.TryParse(message[0], out name) || (message.Length > 1 && !Enum.TryParse(message[1], out result)))
				{
					Console.WriteLine("Unknown message " + argument);
					break;
				}
				if (message.Length > 1)
				{
					GameMessenger.Send(name, result);
				}
				else
				{
					GameMessenger.Send(name);
				}
				Console.WriteLine("Sent " + argument);
				Engine.RunFrame(FrameTime);
				break;
			case "quit":
				Console.WriteLine("Bye");
				return false;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
		return true;
	}

	/// <summary>
	/// A scene's root objects, as the scene file holds them. The map scene: the map view (with its
	/// camera) and the store view under the map flow. A mission scene: the level root with the
	/// mission's result and play time, and the HUD; the level's content is not written.
	/// </summary>
	public static void BuildScene(string sceneName)
	{
		if (sceneName == Loading.MAP_SCENE)
		{
			GameObject root = new GameObject("Map");
			root.SetActive(false);
			root.AddComponent<AudioListener>();
			GameObject mapView = new GameObject("MapView");
			mapView.transform.parent = root.transform;
			GameObject mapCamera = new GameObject("MapCamera");
			mapCamera.transform.parent = mapView.transform;
			mapCamera.AddComponent<Camera>();
			mapCamera.AddComponent<MapCamera>();
			mapView.AddComponent<MapView>();
			GameObject storeView = new GameObject("StoreView");
			storeView.transform.parent = root.transform;
			storeView.AddComponent<StoreView>();
			root.AddComponent<MapFlowScript>();
			root.SetActive(true);
		}
		else
		{
			GameObject level = new GameObject("Level");
			level.AddComponent<LevelRoot>();
			level.AddComponent<WinLoseConditionChecker>();
			level.AddComponent<WinLoseProcessor>();
			level.AddComponent<GameplayTimeManager>();
			UnityEngine.Object.Instantiate(Resources.Load("HUD")).name = "HUD";
		}
	}

	static void Dump(string path)
	{
		if (path == null)
		{
			foreach (GameObject root in Engine.RootObjects.Where(r => r.activeInHierarchy))
			{
				Dump(root.transform, 0);
			}
			return;
		}
		GameObject found = GameObject.Find(path);
		if (found == null)
		{
			Console.WriteLine("No active object at " + path);
			return;
		}
		Dump(found.transform, 0);
	}

	static void Dump(Transform transform, int depth)
	{
		string components = string.Join(", ", transform.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
		UILabel label = transform.GetComponent<UILabel>();
		string text = label != null && label.enabled ? " \"" + label.text + "\"" : "";
		Console.WriteLine(new string(' ', depth * 2) + transform.name + (components.Length > 0 ? " [" + components + "]" : "") + text);
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				Dump(child, depth + 1);
			}
		}
	}
}
