using System;
using System.Xml.Serialization;

/// <summary>
/// A heroic event of a region: a run of heroic missions between Start and Stop. Progress restarts
/// each day for a daily event and at Stop for a special one.
/// </summary>
public class HeroicEventData
{
	[XmlAttribute]
	public string HeroicEventID;
	[XmlAttribute]
	public string Name;
	[XmlAttribute]
	public string Description;
	[XmlAttribute]
	public string Rules;
	[XmlAttribute]
	public string Region;
	[XmlAttribute]
	public DateTime Start;
	[XmlAttribute]
	public DateTime Stop;
	[XmlAttribute]
	public HeroicMissionTypeID HeroicMissionTypeID;
	[XmlAttribute]
	public string[] MissionsList = new string[0];

	/// <summary>
	/// When progress started at now is reset.
	/// </summary>
	public long GetTicksToReset(DateTime now)
	{
		DateTime reset = HeroicMissionTypeID == HeroicMissionTypeID.DAILY ? now.Date.AddDays(1) : Stop;
		return (reset < Stop ? reset : Stop).Ticks;
	}
}
