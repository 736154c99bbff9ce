/*
 * Gives whole minutes elapsed since a fixed local start time, for the current moment or for the
 * next local midnight.
 */
using System;
using UnityEngine;

public static class TimeStemp
{
    private static readonly DateTime startTime = new DateTime(2016, 4, 1, 0, 0, 0, 0).ToLocalTime();

    public static int GetTimeStemp()
    {
        TimeSpan mspan = DateTime.Now.ToLocalTime() - startTime;
        return (int)mspan.TotalMinutes;
    }

    public static int GetNextDay()
    {
        TimeSpan shifttime = new TimeSpan(0, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);

        // Subtracting the time of day gives today's midnight and adding a day gives the next one,
        // so 15:30 becomes tomorrow at 00:00.
        DateTime newtime = DateTime.Now.AddTicks(-shifttime.Ticks).AddDays(1);
        TimeSpan mspan = newtime - startTime;
        return (int)mspan.TotalMinutes;
    }
}
