/*
 * Event data naming which kind of change a controller event reports.
 */
using System;

namespace DevExpress.Mobile.DataGrid {
	public class GridDataControllerDataChangedEventArgs : EventArgs {
		public GridDataControllerDataChangedType ChangeType { get; set; }
	}
}
