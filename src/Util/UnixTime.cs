/*
 * Converts a DateTime to Unix epoch milliseconds, reading Unspecified kind as local time.
 */
using System;

namespace Util
{
    public static class UnixTime
    {
        public static long ToEpochMs(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }
    }
}
