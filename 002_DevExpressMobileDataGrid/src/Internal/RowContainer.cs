using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A data row. Each cell gets the row's CellData, the grid's FormatCell runs on it, and the
	/// editor then shows the (possibly changed) value. The selected row takes the theme's
	/// selection color.
	/// </summary>
	public class RowContainer : VirtualRowContainer {
		public RowContainer(IRowContentProvider rowContentProvider, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider)
			: base(rowContentProvider, rowHandle, selectedRowHandleProvider) {
		}
		protected override BaseCellView GetCellView(int cellIndex) {
			BaseCellView cellView = RowContentProvider.CreateView(cellIndex);
			UpdateCellData(cellView, cellIndex);
			return cellView;
		}
		protected override void UpdateCellData(BaseCellView cellView, int cellIndex) {
			if(cellView == null)
				return;
			CellData cellData = RowContentProvider.GetCellData(RowHandle, cellIndex, cellView.BindingContext as CellData);
			if(cellData == null)
				return;
			cellView.BindingContext = cellData;
			CellView view = cellView as CellView;
			if(view != null && view.Editor != null) {
				RowContentProvider.RaiseFormatCell(view);
				view.Editor.EditValue = cellData.Value;
			}
		}
		protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			CurrentTheme.CellCustomizer.LocateCellViewInRow(item, itemRect, isFirst, isLast, isLeftFixedColumnBorder, isRightFixedColumnBorder);
		}
		protected override void ArrangeFinished() {
			base.ArrangeFinished();
			UpdateRowSelection();
		}
		protected override void OnRowIndexChanged() {
			UpdateLayout();
		}
		protected override void AwakeForReuse() {
			UpdateLayout();
		}
		/// <summary>
		/// A changed value of one cell: its data is read and formatted again.
		/// </summary>
		protected override void UpdateCellColor(CellView cell) {
			for(int i = 0; i < Cells.Count; i++)
				if(Cells[i] == cell)
					UpdateCellData(cell, i);
		}
		public override void UpdateRowSelection() {
			Color color = IsSelected ? CurrentTheme.CellCustomizer.SelectionColor : CurrentTheme.CellCustomizer.BackgroundColor;
			foreach(BaseCellView cell in Cells)
				if(cell != null)
					cell.BackgroundColor = color;
		}
	}
}
