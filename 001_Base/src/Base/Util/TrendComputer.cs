/*
 * Classifies how target compares with source: for example, 5 against 3 gives Up, 3 against 5 gives
 * Down.
 */
using System;
using Base.DataSet;

namespace Base.Util
{
	public static class TrendComputer
	{
		internal static DataSetTrend ComputeTrend(IComparable target, IComparable source)
		{
			if (target.CompareTo(source) > 0)
			{
				return DataSetTrend.Up;
			}

			if (target.CompareTo(source) < 0)
			{
				return DataSetTrend.Down;
			}

			return DataSetTrend.Equal;
		}
	}
}
