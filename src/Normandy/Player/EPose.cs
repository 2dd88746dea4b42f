namespace Normandy.Player
{
	/// <summary>
	/// The player's pose at a vantage point: standing, behind its cover, or aiming through the scope.
	/// </summary>
	public enum EPose
	{
		NORMAL,
		COVER,
		SCOPE
	}
}
