using System;
using System.Xml.Serialization;

/// <summary>
/// A spending event: after a mission (running from its first start) or from a UTC start date, for
/// some hours, over a set of tiers; the available event of the highest priority runs.
/// </summary>
public class VIPEventConf
{
	[XmlAttribute]
	public string id;
	[XmlAttribute]
	public bool afterMission;
	[XmlAttribute]
	public string availableAfter;
	[XmlAttribute]
	public string tiersSetID;
	[XmlAttribute]
	public int durationHours;
	[XmlAttribute]
	public DateTime startDate;
	[XmlAttribute]
	public int priority;
}
