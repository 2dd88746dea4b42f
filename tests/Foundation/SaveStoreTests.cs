/*
 * Exercises the cached save store across resets: values that are written and flushed read back
 * after a reload. A save of another version loads empty, and an unreadable save falls back to the
 * most recently written backup.
 */
using System;
using System.IO;
using ZenmemexUtils.StorageManager;
using Xunit;

public class SaveStoreTests : GameTest
{
	/// <summary>
	/// Gets value in the store's own encoding by writing it under probe through the cache,
	/// flushing, and reading that entry from the save file. It then stores it under key beside the
	/// given version; the flush also rewrites the main save.
	/// </summary>
	static XmlDictionary<string, string> SaveHolding(string version, string key, int value)
	{
		XmlDictionary<string, string> data = new XmlDictionary<string, string>();
		data["save_file_version"] = version;
		StorageManagerCached.Reset();
		StorageManagerCached.WriteCached("probe", value);
		StorageManagerCached.Flush();
		data[key] = StorageManager.ReadXml<XmlDictionary<string, string>>("save")["probe"];
		return data;
	}

	[Fact]
	public void WrittenValuesReadBackAndSurviveARestart()
	{
		// With no save present the load counts as failed, and a written value reads back from the
		// cache before any flush.
		StorageManagerCached.Reset();
		Assert.True(StorageManagerCached.LoadWasFailed);
		StorageManagerCached.WriteCached("Player.Coins", 150);
		StorageManagerCached.WriteCached("Player.Name", "Ryan");
		Assert.Equal(150, StorageManagerCached.Read<int>("Player.Coins"));
		StorageManagerCached.Flush();

		// After a flush and reset, both values come from disk; a removal persists only once
		// flushed.
		StorageManagerCached.Reset();
		Assert.False(StorageManagerCached.LoadWasFailed);
		Assert.Equal(150, StorageManagerCached.Read<int>("Player.Coins"));
		Assert.Equal("Ryan", StorageManagerCached.Read<string>("Player.Name"));

		StorageManagerCached.Remove("Player.Name");
		StorageManagerCached.Flush();
		StorageManagerCached.Reset();
		Assert.Null(StorageManagerCached.Read<string>("Player.Name"));
		Assert.Equal(150, StorageManagerCached.Read<int>("Player.Coins"));
	}

	[Fact]
	public void ASaveOfAnotherVersionLoadsEmpty()
	{
		// A save tagged 0.0.9 loads without failure yet holds no data.
		StorageManager.WriteXml("save", SaveHolding("0.0.9", "Player.Coins", 7));

		StorageManagerCached.Reset();

		Assert.False(StorageManagerCached.LoadWasFailed);
		Assert.Null(StorageManagerCached.Read<int>("Player.Coins"));
	}

	[Fact]
	public void AnUnreadableSaveFallsBackToTheNewerBackup()
	{
		StorageManager.WriteXml("save_backup1", SaveHolding("0.1.1", "Player.Coins", 1));
		StorageManager.WriteXml("save_backup2", SaveHolding("0.1.1", "Player.Coins", 2));
		// Write times make backup2 the newer backup. The main save is plain text that cannot be
		// read, so the newer backup's 2 is loaded.
		File.SetLastWriteTimeUtc(Path.Combine(SaveFolder, "save_backup1"), DateTime.UtcNow.AddHours(-2));
		File.SetLastWriteTimeUtc(Path.Combine(SaveFolder, "save_backup2"), DateTime.UtcNow.AddHours(-1));
		File.WriteAllText(Path.Combine(SaveFolder, "save"), "not a save");

		StorageManagerCached.Reset();
		Assert.False(StorageManagerCached.LoadWasFailed);
		Assert.Equal(2, StorageManagerCached.Read<int>("Player.Coins"));

		// Touching backup1 makes it the newer backup, so the next reset reads 1.
		File.SetLastWriteTimeUtc(Path.Combine(SaveFolder, "save_backup1"), DateTime.UtcNow);
		StorageManagerCached.Reset();
		Assert.Equal(1, StorageManagerCached.Read<int>("Player.Coins"));
	}
}
