/*
 * Holds a cell's handle, view, column and real position, all fixed at construction, with getters
 * for the view, column and position.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class GridCellInfo {
		int cellHandle;
		View cellView;
		GridColumn column;
		Rectangle realCellPosition;
		public View CellView { get { return this.cellView; } }
		public GridColumn Column { get { return this.column; } }
		public Rectangle RealCellPosition { get { return this.realCellPosition; } }
		public GridCellInfo(int cellHandle, View cellView, GridColumn column, Rectangle realCellPosition) {
			this.cellHandle = cellHandle;
			this.cellView = cellView;
			this.column = column;
			this.realCellPosition = realCellPosition;
		}
	}
}
