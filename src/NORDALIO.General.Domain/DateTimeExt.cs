/*
 * Formats dates and time spans as fixed text for display.
 */
using System;

namespace NORDALIO.General.Domain
{
    public static class DateTimeExt
    {
        /// <summary>
        /// In this pattern '/' and ':' are replaced by the current culture's separators.
        /// </summary>
        public static string ToNormalString(this DateTime time)
        {
            return time.ToString("yyyy/MM/dd HH:mm:ss");
        }
        public static string ToNormalDateString(this DateTime time)
        {
            return time.ToString("yyyyMMdd");
        }
        public static string ToNormalTimeString(this DateTime time)
        {
            return time.ToString("HHmmss");
        }
        /// <summary>
        /// Days are not shown: 1 h 2 min 3.045 s gives 01:02:03:045, and 25 hours gives
        /// 01:00:00:000.
        /// </summary>
        public static string ToNormalTimeStrEx(this TimeSpan time)
        {
            return time.ToString("hh\\:mm\\:ss\\:fff");
        }
        public static string ToNormalTimeStr(this TimeSpan time)
        {
            return time.ToString("hh\\:mm\\:ss");
        }
        /// <summary>
        /// Example: total 3:20 and now 1:05 give "00:01:05 / 00:03:20"; the current position comes
        /// first.
        /// </summary>
        public static string ToPlayerTimeStr(this TimeSpan total, TimeSpan now)
        {
            var totalstr = ToNormalTimeStr(total);
            return $"{ToNormalTimeStr(now)} / {totalstr}";
        }
        public static string ToPlayerTimeStrEx(this TimeSpan total, TimeSpan now)
        {
            var totalstr = ToNormalTimeStr(total);
            return $"{ToNormalTimeStrEx(now)} / {totalstr}";
        }
    }
}
