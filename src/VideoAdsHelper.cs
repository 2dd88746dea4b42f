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
}
