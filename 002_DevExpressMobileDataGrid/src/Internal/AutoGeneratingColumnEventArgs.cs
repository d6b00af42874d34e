using System;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Raised for each column the grid generates from its items; Cancel leaves the column out.
	/// </summary>
	public class AutoGeneratingColumnEventArgs : EventArgs {
		public GridColumn Column { get; private set; }
		public bool Cancel { get; set; }
		public AutoGeneratingColumnEventArgs(GridColumn column) {
			Column = column;
		}
	}
}
