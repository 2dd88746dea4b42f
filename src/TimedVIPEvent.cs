/*
 * A VIP event with a fixed configured start date, available only while its mission condition holds
 * and UTC now lies inside the duration window from that date.
 */
using System;
using System.Collections.Generic;

public class TimedVIPEvent : VIPEvent
{
	private DateTime _startDate;

	public TimedVIPEvent(string id, DateTime startDate, int duratioHours, string availableAfterMission,
		Dictionary<int, List<VIPEventTier>> tiersPerLevel) : base(id, duratioHours, availableAfterMission, tiersPerLevel)
	{
		_startDate = startDate;
	}

	protected override bool InternalCheck()
	{
		return base.InternalCheck() & CheckDate(_startDate);
	}

	protected override DateTime GetStartDate()
	{
		return _startDate;
	}
}
