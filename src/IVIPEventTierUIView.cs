using System;

/// <summary>
/// A tier of a spending event on the event screen.
/// </summary>
public interface IVIPEventTierUIView
{
	event Action<IVIPEventTierUIView> Closed;

	bool acquired { set; }
}
