using System;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Groups dates by how far they are from today. A date becomes the number of its interval,
	/// counted from the past to the future, so intervals sort in time order; the group value is
	/// the interval's name, the item of that number in the ';'-separated GridOutlookIntervals
	/// text (the number itself where that text names no such interval). Weeks start on Monday.
	/// </summary>
	public class DateRangeRowData : TransformedRowData {
		const int Older = 0, LastMonth = 1, EarlierThisMonth = 2, LastWeek = 3, EarlierThisWeek = 4, Yesterday = 5, Today = 6,
			Tomorrow = 7, LaterThisWeek = 8, NextWeek = 9, LaterThisMonth = 10, NextMonth = 11, BeyondNextMonth = 12;
		protected override object TransformValue(object value) {
			if(!(value is DateTime))
				return value;
			return GetInterval(((DateTime)value).Date, DateTime.Today);
		}
		internal static int GetInterval(DateTime date, DateTime today) {
			int days = (date - today).Days;
			if(days == 0)
				return Today;
			if(days == -1)
				return Yesterday;
			if(days == 1)
				return Tomorrow;
			DateTime weekStart = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
			DateTime monthStart = new DateTime(today.Year, today.Month, 1);
			if(date >= weekStart && date < weekStart.AddDays(7))
				return days < 0 ? EarlierThisWeek : LaterThisWeek;
			if(date >= weekStart.AddDays(-7) && date < weekStart)
				return LastWeek;
			if(date >= weekStart.AddDays(7) && date < weekStart.AddDays(14))
				return NextWeek;
			if(date >= monthStart && date < monthStart.AddMonths(1))
				return days < 0 ? EarlierThisMonth : LaterThisMonth;
			if(date >= monthStart.AddMonths(-1) && date < monthStart)
				return LastMonth;
			if(date >= monthStart.AddMonths(1) && date < monthStart.AddMonths(2))
				return NextMonth;
			return days < 0 ? Older : BeyondNextMonth;
		}
		public override object GetGroupValue(object transformedValue) {
			if(!(transformedValue is int))
				return transformedValue;
			string[] names = GridLocalizer.GetString(GridStringId.GridOutlookIntervals).Split(';');
			int interval = (int)transformedValue;
			return interval < names.Length && names[interval].Length > 0 ? names[interval] : transformedValue;
		}
	}
}
