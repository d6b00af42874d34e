/*
 * Formats a DateTime as an eight-digit yyyyMMdd date with no separators, or as a 24-hour HH:mm
 * time.
 */
using System;

namespace ZalmeLin.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToShortDateString(this DateTime dt)
        {
          return dt.ToString("yyyyMMdd");
        }

        public static string ToShortTimeString(this DateTime dt)
        {
          return dt.ToString("HH:mm");
        }
    }
}
