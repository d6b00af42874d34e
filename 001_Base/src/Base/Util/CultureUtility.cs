/*
 * Formats dates and values with the current culture's patterns.
 */
using System;
using System.Globalization;
using OxyPlot;

namespace Base.Util
{
	public static class CultureUtility
	{
		public static string ToShortTimeString(DateTime dt)
		{
			return dt.ToString(DateTimeFormatInfo.CurrentInfo.ShortTimePattern);
		}

		public static bool IsMonthStartingPattern()
		{
			// Example: a month-day pattern of "MMMM dd" gives true, while "dd MMMM" gives false.
			return CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern.IndexOf('M') == 0;
		}

		public static string ToString(IFormattable obj, string format)
		{
			return obj.ToString(format, CultureInfo.CurrentCulture);
		}
	}
}
