using System;

/// <summary>
/// Tells a region's story once: before the first mission played in a region, its storyline entry
/// is shown (StorylinePopup) and then the game goes on. Told entries are saved as
/// "Storyline.{id}.Told".
/// </summary>
public static class Storyline
{
	private static StorylineConfig _config;

	/// <summary>
	/// Whether a story is being told.
	/// </summary>
	public static bool active
	{
		get; private set;
	}

	private static StorylineConfig Config
	{
		get { return _config ?? (_config = StorylineConfig.LoadInstance()); }
	}

	public static void TellText(RegionData regionData, Action onFinish)
	{
		StorylineData story = regionData == null ? null : Config.items.Find(s => s.regionId == regionData.RegionID && !StorageHelper.ReadBool(ToldKey(s), false));
		if (story == null)
		{
			onFinish();
			return;
		}
		active = true;
		StorylinePopup.Open().Init(story, () =>
		{
			active = false;
			StorageManagerCached.WriteCached(ToldKey(story), true);
			StorageManagerCached.Flush();
			onFinish();
		});
	}

	private static string ToldKey(StorylineData story)
	{
		return "Storyline." + story.id + ".Told";
	}
}
