using System;

/// <summary>
/// The short view of the current spending event (the home-screen event button).
/// </summary>
public interface IVIPEventShortInfoUIView
{
	event Action<IVIPEventShortInfoUIView> ActiveChanged;
	event Action<IVIPEventShortInfoUIView> FullInfoRequested;

	bool Active { get; }

	int amountToNextLevel { set; }

	int nextLevel { set; }

	void Activate(DateTime endDate);

	void Deactivate();
}
