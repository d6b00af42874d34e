/*
 * Culture-independent conversions, so "1.5" parses as 1.5 even where the current culture uses a
 * decimal comma.
 */
using System;
using System.Globalization;

namespace Base.Util
{
	public static class InvariantUtility
	{
		public static string ToString(IComparable value)
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A null string gives 0, as Convert does; malformed text throws FormatException. WrapBoard
		/// relies on this for a missing attribute.
		/// </summary>
		public static double ToDouble(string value)
		{
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		public static int ToInt32(this string value)
		{
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public static bool ToBoolean(this string value)
		{
			return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		public static DateTime ToDateTime(this string value)
		{
			return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
		}
	}
}
