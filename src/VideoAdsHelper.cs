/// <summary>
/// The game's side of the rewarded video ads.
/// </summary>
public static class VideoAdsHelper
{
	/// <summary>
	/// Whether a video ad is on screen.
	/// </summary>
	public static bool IsInterfaceOpen
	{
		get; private set;
	}

	/// <summary>
	/// Whether rewarded videos are offered.
	/// </summary>
	public static bool IsTurnedOn
	{
		get { return true; }
	}
}
