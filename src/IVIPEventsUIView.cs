using System;
using System.Collections.Generic;

/// <summary>
/// Where the spending events show: the launch and rewards popups, the event button and screen.
/// </summary>
public interface IVIPEventsUIView
{
	event Action FullInfoRequested;

	void ShowEventPopup(IReward bestReward, DateTime endDate);

	void ShowRewardPopup(int goal, IEnumerable<IReward> rewards);

	IVIPEventShortInfoUIView GetEventShortInfo();

	IVIPEventInfoUIView GetEventInfo();
}
