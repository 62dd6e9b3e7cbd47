/*
 * Turns the time reported by TimeManager into a comet number and a countdown. It counts fractional
 * hours since the Unix epoch and splits them into buckets of CometConfig's spawn interval.
 */
using UnityEngine;
using System;

public class CometCalculator
{
    static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static int GetCurrentCometID()
    {
        // Return epoch time (UTC) divided by configured spawn interval as int
        return (int)((TimeManager.Instance.CurrentTime() - Epoch).TotalHours / CometConfig.Instance.SpawnIntervalHours);
    }

    public static TimeSpan TimeToNextComet()
    {
        // This is the hours already elapsed in the current interval. For example, with a 6-hour
        // interval and 100.5 hours since the epoch, 100.5 % 6 = 4.5, so the method returns 1.5
        // hours.
        double time = (TimeManager.Instance.CurrentTime() - Epoch).TotalHours % CometConfig.Instance.SpawnIntervalHours;
        double remaining = CometConfig.Instance.SpawnIntervalHours - time;
        return TimeSpan.FromHours(remaining);
    }
}
