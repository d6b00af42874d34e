using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// What a point of the grid hit: the view it was measured in, the row handle, the cell and
	/// the row container, and the kind of element.
	/// </summary>
	public class GridHitInfo {
		public View RelativeView { get; private set; }
		public Point Location { get; private set; }
		public int RowHandle { get; private set; }
		public GridCellInfo CellInfo { get; private set; }
		public RowContainerBase RowContainer { get; private set; }
		public GridElementType GridElementType { get; private set; }
		public GridHitInfo(View relativeView, Point location, int rowHandle, GridCellInfo cellInfo, RowContainerBase rowContainer, GridElementType gridElementType) {
			RelativeView = relativeView;
			Location = location;
			RowHandle = rowHandle;
			CellInfo = cellInfo;
			RowContainer = rowContainer;
			GridElementType = gridElementType;
		}
	}
}
