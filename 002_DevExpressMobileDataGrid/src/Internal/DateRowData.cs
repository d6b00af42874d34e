using System;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Groups dates by day: the time of day is dropped.
	/// </summary>
	public class DateRowData : TransformedRowData {
		protected override object TransformValue(object value) {
			if(!(value is DateTime))
				return value;
			return ((DateTime)value).Date;
		}
	}
}
