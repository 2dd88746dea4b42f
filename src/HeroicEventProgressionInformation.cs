/*
 * Holds one heroic event's progress count and the absolute tick at which that progress expires,
 * measured against the heroic clock from LevelProgression. NeedToRestart treats a zero or past
 * deadline as expired. StartProgress sets a new deadline only in that case, and the time helpers
 * return zero or "00:00:00" until it is set.
 */
using System;
using UnityEngine;

public class HeroicEventProgressionInformation
{
    public string HeroicEventName;

    public int progress;

    public long ticksToReset;

    public HeroicEventProgressionInformation()
    {
        this.HeroicEventName = string.Empty;
        this.progress = 0;
        this.ticksToReset = 0L;
    }

    public void StartProgress(HeroicEventData data)
    {
        if (!this.NeedToRestart())
        {
            return;
        }
        // The event data turns the current heroic time into an absolute tick count, so later
        // checks compare ticks directly.
        this.ticksToReset = data.GetTicksToReset(LevelProgression.GetHeroicTime());
    }

    public bool NeedToRestart()
    {
        // Zero marks a record that was never started, as a fresh record made by the constructor
        // has.
        return this.ticksToReset < LevelProgression.GetHeroicTime().Ticks || this.ticksToReset == 0L;
    }

    public TimeSpan GetTimeSpan()
    {
        if (!this.NeedToRestart())
        {
            return new TimeSpan(this.ticksToReset - LevelProgression.GetHeroicTime().Ticks);
        }
        return default(TimeSpan);
    }

    public string GetTimeCounterText()
    {
        string result;
        if (this.NeedToRestart())
        {
            result = "00:00:00";
        }
        else if (this.ticksToReset > LevelProgression.GetHeroicTime().Ticks)
        {
            // TimeSpan formats as [d.]hh:mm:ss[.fffffff]. Cutting at a "." after the seconds drops
            // the fraction; a span with no fraction is kept whole.
            string text = string.Format("{0}", new TimeSpan(this.ticksToReset - LevelProgression.GetHeroicTime().Ticks));
            int dotIndex = text.LastIndexOf(".");
            // When the span has no fraction, the last "." comes before the last ":" or is absent
            // (-1), so the text is kept unchanged.
            result = dotIndex > text.LastIndexOf(":") ? text.Substring(0, dotIndex) : text;
        }
        else
        {
            result = "00:00:00";
        }
        return result;
    }
}
