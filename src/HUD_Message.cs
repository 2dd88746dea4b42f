/// <summary>
/// A message shown on the mission HUD for some seconds.
/// </summary>
public class HUD_Message
{
	public enum MessagePriority
	{
		LOW,
		HIGH
	}

	public MessagePriority priority;
	public string text;
	public float secondsLeft;
}
