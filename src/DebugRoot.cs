/// <summary>
/// Debug switches.
/// </summary>
public static class DebugRoot
{
	/// <summary>
	/// Mission timers count down.
	/// </summary>
	public static bool TimersEnabled = true;
}
