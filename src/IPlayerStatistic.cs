/// <summary>
/// Something whose statistics are reported under a tree and an entity id.
/// </summary>
public interface IPlayerStatistic
{
	string StatsTreeId { get; }

	string StatsEntityId { get; }
}
