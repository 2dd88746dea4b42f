/// <summary>
/// Debug switches.
/// </summary>
public static class DebugRoot
{
	/// <summary>
	/// Mission timers count down.
	/// </summary>
	public static bool TimersEnabled = true;

	/// <summary>
	/// Every killing shot shows the kill camera.
	/// </summary>
	public static bool AlwaysEnableBulletCamera = false;
}
