using System;
using System.IO;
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
	}

	/// <summary>
	/// Boots the game as the host does: the boot object, the save, the config and the UI root.
	/// </summary>
	protected static void Boot()
	{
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
