/*
 * Rounds a DateTime up to the next tick multiple of an interval and keeps its Kind: 07 minutes
 * past with a 5-minute interval becomes 10 past, and exact multiples stay.
 */
using System;

namespace Utils
{
    public static class TimeUtils
    {
        public static DateTime RoundUp(DateTime dateTime, TimeSpan interval) =>
            new DateTime((dateTime.Ticks + interval.Ticks - 1) / interval.Ticks * interval.Ticks, dateTime.Kind);
    }
}
