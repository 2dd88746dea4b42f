/// <summary>
/// A vehicle with seats for soldiers.
/// </summary>
public class Vehicle
{
	public enum State
	{
		Free,
		Busy
	}
}
