namespace Normandy.Player
{
	/// <summary>
	/// How the player enters a vantage point: running on into it, or turning round because the run
	/// goes against the way the point faces.
	/// </summary>
	public enum ETypeDirectionEnter
	{
		ENTER_FORWARD,
		ENTER_ROTATION_180
	}
}
