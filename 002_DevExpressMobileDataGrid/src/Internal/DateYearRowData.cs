using System;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Groups dates by year: each date becomes the first of January of its year.
	/// </summary>
	public class DateYearRowData : TransformedRowData {
		protected override object TransformValue(object value) {
			if(!(value is DateTime))
				return value;
			return new DateTime(((DateTime)value).Year, 1, 1);
		}
		/// <summary>
		/// The group shows the year through GroupIntervalYearDisplayFormat.
		/// </summary>
		public override object GetGroupValue(object transformedValue) {
			if(!(transformedValue is DateTime))
				return transformedValue;
			DateTime date = (DateTime)transformedValue;
			return string.Format(GridLocalizer.GetString(GridStringId.GroupIntervalYearDisplayFormat), date);
		}
	}
}
