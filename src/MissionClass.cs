/// <summary>
/// The track a mission belongs to: the story, a weapon's ladder, the replayable grind, or a heroic event.
/// </summary>
public enum MissionClass
{
	STORY,
	LADDER,
	GRIND,
	HEROIC_DAILY,
	HEROIC_ELITE
}
