using System;

/// <summary>
/// The game's clock for timed content (events, offers, video reward locks). No time server is
/// reachable, so the local clock stands in for server time.
/// </summary>
public static class ServerTimeHelper
{
	public static bool ServerTimeIsAvailable
	{
		get { return true; }
	}

	public static DateTime GetCurrentLocalTime()
	{
		return DateTime.Now;
	}
}
