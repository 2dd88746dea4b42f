/*
 * A VIP event whose time window opens the first time it is started, not at a configured date. The
 * start moment is stored as UTC ticks under a per-id key, so the window survives restarts. A tick
 * count of zero means the event has not started yet.
 */
using Zenmetor.RuntimeDataProtection;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionVIPEvent : VIPEvent
{
	private readonly string _startedDatePath;

	private DateTime _startDate;

	public MissionVIPEvent(string id, int duratioHours, string availableAfterMission,
		Dictionary<int, List<VIPEventTier>> tiersPerLevel) : base(id, duratioHours, availableAfterMission, tiersPerLevel)
	{
		_startedDatePath = string.Format("VIPEvent.{0}.StartedDate", id);
		// Zero ticks from storage is the not-yet-started state that InternalCheck and Started test
		// for.
		_startDate = new DateTime(StorageHelper.ReadLong(_startedDatePath));
	}

	protected override bool InternalCheck()
	{
		bool available = base.InternalCheck();
		if (available)
		{
			// Event is available until it is started, then while its timer is not finished.
			available = available && (_startDate.Ticks == 0 || CheckDate(_startDate));
		}
		return available;
	}

	protected override void Started()
	{
		// Only the first start records a date, so later Start calls keep the original window.
		if (_startDate.Ticks == 0)
		{
			_startDate = DateTime.UtcNow;
			StorageManagerCached.WriteCached(_startedDatePath, _startDate.Ticks);
		}
	}

	protected override DateTime GetStartDate()
	{
		return _startDate;
	}
}
