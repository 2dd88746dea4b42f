// Stand-in for the PlayHaven content service: there is no request to abort.
public static class PlayHavenHelper
{
	public static void Abort()
	{
	}
}
