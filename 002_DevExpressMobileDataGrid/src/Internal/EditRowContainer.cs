/*
 * Lays out the cells of the row being edited and keeps their backgrounds showing which editor has
 * focus. It registers itself as the content provider's delegate, so changes from the provider
 * rebuild, rearrange or update the row. It subscribes to each CellView editor's IsFocusedChanged
 * when the cell is added and unsubscribes when cell events are dropped. Items are first painted
 * with the editor background during placement, then ArrangeFinished repaints them by focus state.
 */
using DevExpress.Mobile.DataGrid.Theme;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class EditRowContainer : RowContainer, IRowContentProviderDelegate {
		/// <summary>
		/// Index of the cell that gets focus when TakeInput is called, as given to the constructor.
		/// </summary>
		int StartEditedCellIndex { get; set; }
		public EditRowContainer(IRowContentProvider rowContentPresenter, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider, int editedCellIndex)
			: base(rowContentPresenter, rowHandle, selectedRowHandleProvider) {
			BackgroundColor = Color.Transparent;
			rowContentPresenter.RegisterDelegate(this);
			StartEditedCellIndex = editedCellIndex;
		}
		void FocusCell(int cellIndex) {
			// Cells that are not EditCellView are skipped, so focusing such an index does nothing.
			var editCell = Cells[cellIndex] as EditCellView;
			if(editCell != null) {
				editCell.TakeInput();
			}
		}
		void OnCellIsFocusedChanged(object sender, System.EventArgs e) {
			UpdateCellsBackground();
		}
		/// <summary>
		/// The focused cell and its editor get the editor background, and every other cell gets the
		/// unfocused highlight; with no focused editor the whole row is highlighted.
		/// </summary>
		void UpdateCellsBackground() {
			foreach(var cell in Cells) {
				if(cell == null) continue;
				var cellView = cell as CellView;
				if(cellView != null) {
					if(cellView.Editor.IsFocused) {
						cellView.BackgroundColor = CurrentTheme.EditorCustomizer.EditorBackgroundColor;
						cellView.Editor.BackgroundColor = CurrentTheme.EditorCustomizer.EditorBackgroundColor;
					} else {
						cellView.BackgroundColor = CurrentTheme.EditorCustomizer.UnfocusedCellHighlighting;
						cellView.Editor.BackgroundColor = CurrentTheme.EditorCustomizer.UnfocusedCellHighlighting;
					}
				} else {
					// Cells that are not CellView have no editor, so only their own background is
					// set.
					cell.BackgroundColor = CurrentTheme.EditorCustomizer.UnfocusedCellHighlighting;
				} 
			}
		}
		protected override BaseCellView GetCellView(int cellIndex) {
			return RowContentProvider.CreateView(cellIndex);
		}
		protected override void AddChildToContent(View item) {
			base.AddChildToContent(item);
			var cellView = item as CellView;
			if(cellView != null)
				cellView.Editor.IsFocusedChanged += OnCellIsFocusedChanged;
		}
		protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			// This colour holds only until ArrangeFinished calls UpdateCellsBackground, which
			// repaints the unfocused cells.
			item.BackgroundColor = CurrentTheme.EditorCustomizer.EditorBackgroundColor;
			CurrentTheme.EditorCustomizer.LocateCellViewInRow(item, itemRect, isFirst, isLast, isLeftFixedColumnBorder, isRightFixedColumnBorder);
		}
		protected override void ArrangeFinished() {
			base.ArrangeFinished();
			UpdateCellsBackground();
		}
		protected override void UnsubscribeCellsEvents() {
			base.UnsubscribeCellsEvents();
			foreach(CellView cell in Cells) {
				if(cell != null) {
					cell.Editor.IsFocusedChanged -= OnCellIsFocusedChanged;
				}
			}
		}
		public void TakeInput() {
			FocusCell(StartEditedCellIndex);
		}
		/// <summary>
		/// Both cache flags are ignored; any invalidation rebuilds the whole row layout.
		/// </summary>
		void IRowContentProviderDelegate.ContentInvalidated(bool hardDropCaches, bool softDropCaches) {
			RecreateLayout();
		}
		void IRowContentProviderDelegate.ContentArranged() {
			ArrangeChildren();
		}
		void IRowContentProviderDelegate.ContentUpdated() {
			UpdateLayout();
		}
	}
}
