/// <summary>
/// A stage of a level (scene content): the enemies to beat from one vantage point.
/// </summary>
public interface IBlocking
{
	/// <summary>
	/// The blocking's name for logs and analytics.
	/// </summary>
	string GetDebugName();
}
