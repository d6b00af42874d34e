namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// The BindingContext of a header cell: the column it stands for.
	/// </summary>
	public class GridColumnData {
		public GridColumn Column { get; private set; }
		public GridColumnData(GridColumn column) {
			Column = column;
		}
	}
}
