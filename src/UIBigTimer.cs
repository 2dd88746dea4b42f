using System;

/// <summary>
/// A big countdown: hours, minutes and seconds (children Hours, Minutes, Seconds).
/// </summary>
public class UIBigTimer : NUIElement
{
	private UILabel _hours;
	private UILabel _minutes;
	private UILabel _seconds;

	private void Awake()
	{
		GetComponent(ref _hours, "Hours");
		GetComponent(ref _minutes, "Minutes");
		GetComponent(ref _seconds, "Seconds");
	}

	/// <summary>
	/// Hours are not wrapped at a day.
	/// </summary>
	public void SetTimeSpan(TimeSpan time)
	{
		_hours.text = ((int)time.TotalHours).ToString("D2");
		_minutes.text = time.Minutes.ToString("D2");
		_seconds.text = time.Seconds.ToString("D2");
	}
}
