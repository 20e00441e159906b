/*
 * Formats a time span as minutes and seconds, clamping negative spans to zero. Minutes are whole
 * total minutes: 1 h 5 min 7 s gives "65:07" or "65 min 7 sec".
 */
using System;

public static class UtilitySlidey {
    public static string ConvertTimeSpanToMinuteSecondsWithoutText(TimeSpan span) {
        if (span < TimeSpan.Zero) span = TimeSpan.Zero;
        return (int)span.TotalMinutes + ":" + span.Seconds.ToString("00");
    }

    public static string ConvertTimeSpanToMinuteSeconds(TimeSpan span) {
        if (span < TimeSpan.Zero) span = TimeSpan.Zero;
        return (int)span.TotalMinutes + " min " + span.Seconds + " sec";
    }
}
