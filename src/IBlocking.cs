/// <summary>
/// A stage of a level (scene content): the enemies to beat from a row of vantage points, with the
/// weapon the player uses there.
/// </summary>
public interface IBlocking
{
	/// <summary>
	/// The blocking's name for logs and analytics.
	/// </summary>
	string GetDebugName();

	BlockingParameters GetParameters();

	BlockingPointsController GetPointsController();

	/// <summary>
	/// The blocking's AI director.
	/// </summary>
	AIHivemind Hivemind { get; }

	/// <summary>
	/// Whether the unit's death would win the blocking.
	/// </summary>
	bool WillWinBlocking(AIBehaviour unit);
}
