namespace Normandy.Player
{
	/// <summary>
	/// A move to the left or right neighbour, or to the given point.
	/// </summary>
	public class ChangeVPParam
	{
		public bool left;
		public VantagePoint strictVP;
	}
}
