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

	public virtual void Dispose()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable(Application.DataPathVariable, null);
		Directory.Delete(SaveFolder, true);
	}
}
