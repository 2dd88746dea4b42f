using System;

/// <summary>
/// A countdown to a moment of the game's clock.
/// </summary>
public class ServerTimer
{
	private readonly DateTime _end;

	public ServerTimer(DateTime end)
	{
		_end = end;
	}

	public TimeSpan RestTime
	{
		get
		{
			TimeSpan rest = _end - ServerTimeHelper.GetCurrentLocalTime();
			return rest > TimeSpan.Zero ? rest : TimeSpan.Zero;
		}
	}
}
