using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets an empty scene, time at zero and its own save folder; the data folder is the repo's Assets.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string SaveFolder;

	protected GameTest()
	{
		SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveFolder);
		Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, SaveFolder);
		Environment.SetEnvironmentVariable(Application.DataPathVariable, null);
		Engine.Reset();
		ResetSingletons();
	}

	/// <summary>
	/// The game's plain singletons and message subscriptions are dropped, as a new process would start without them.
	/// </summary>
	static void ResetSingletons()
	{
		((System.Collections.IDictionary)typeof(GameMessenger).GetField("_subscribers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		ZenmetorOnHandler.PlayerId = null;
		typeof(Storyline).GetProperty("active").SetValue(null, false);
		foreach (string choice in new[] { "_lastSelectedClass", "_lastSelectedWeapon" })
		{
			((System.Collections.IDictionary)typeof(MissionsScreen).GetField(choice, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		}
		foreach (Type type in typeof(MainSingleton).Assembly.GetTypes())
		{
			Type singleton = type.BaseType;
			if (singleton != null && singleton.IsGenericType && singleton.GetGenericTypeDefinition() == typeof(Singleton<>))
			{
				singleton.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
		}
	}

	/// <summary>
	/// Ends the game and starts it again on the same save folder.
	/// </summary>
	protected static void Restart()
	{
		Engine.Reset();
		ResetSingletons();
		Boot();
	}

	protected static PlayerData Player
	{
		get { return MainSingleton.PlayerData; }
	}

	protected static T Item<T>(string id) where T : ShopConfigItem
	{
		return (T)MainSingleton.ShopData.ShopConfig.FindItemById(id);
	}

	/// <summary>
	/// Boots the game as the host does: the boot object, the save, the config and the UI root.
	/// </summary>
	protected static void Boot()
	{
		Engine.SceneBuilder = Program.BuildScene;
		MainSingleton boot = MainSingleton.Instance;
		Engine.RunFrame(1f / 30f);
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude <= tolerance, "Expected " + expected + ", got " + actual);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable(Application.DataPathVariable, null);
		Directory.Delete(SaveFolder, true);
	}
}
