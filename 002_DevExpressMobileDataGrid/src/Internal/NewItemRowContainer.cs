/*
 * Lays out the grid's new-item row from cells supplied by a row content provider. The container
 * registers itself as that provider's delegate, so invalidation recreates the layout, arrangement
 * rearranges the children and updates refresh it. Each cell editor's focus change repaints every
 * cell, and the same repaint also runs after each arrange. A hit test anywhere on the row reports
 * the new-item row handle.
 */
using DevExpress.Mobile.DataGrid.Localization;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class NewItemRowContainer : RowContainerBase, IRowContentProviderDelegate, IHitTestAccess {
		protected override int ViewsCount {
			get { return RowContentProvider.CellsCount; }
		}
		public NewItemRowContainer(IRowContentProvider rowContentProvider) : base(rowContentProvider) {
			rowContentProvider.RegisterDelegate(this);
			// The theme's border color fills the container; UpdateTheme reapplies it and rebuilds
			// the layout when the theme changes.
			this.BackgroundColor = CurrentTheme.NewItemRowCustomizer.BorderColor;
		}
		protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			CurrentTheme.NewItemRowCustomizer.LocateCellViewInRow(item, itemRect, isFirst, isLast, isLeftFixedColumnBorder, isRightFixedColumnBorder);
		}
		protected override Size GetCellSize(int cellIndex) {
			// Every cell takes the height of row 0, so all cells in the row share one height.
			return new Size(RowContentProvider.GetCellWidth(cellIndex), RowContentProvider.GetRowHeight(0));
		}
		protected override BaseCellView GetCellView(int cellIndex) {
			BaseCellView cellView = RowContentProvider.CreateView(cellIndex);
			UpdateCellData(cellView, cellIndex);
			return cellView;
		}
		protected override void UpdateCellData(BaseCellView cellView, int cellIndex) {
			if(cellView != null) {
				// Asks for row 0 with no reuse object; a null result leaves the cell's current
				// binding context in place.
				CellData cellData = RowContentProvider.GetCellData(0, cellIndex, null);
				if(cellData != null)
					cellView.BindingContext = cellData;
			}
		}
		internal override void UpdateTheme() {
			base.BackgroundColor = CurrentTheme.NewItemRowCustomizer.BorderColor;
			RecreateLayout();
		}
		protected override void AddChildToContent(View item) {
			base.AddChildToContent(item);
			CellView cellView = item as CellView;
			if(cellView != null)
				cellView.Editor.IsFocusedChanged += OnCellIsFocusedChanged;
		}
		void OnCellIsFocusedChanged(object sender, System.EventArgs e) {
			UpdateCellsBackground();
		}
		protected override void ArrangeFinished() {
			base.ArrangeFinished();
			// Repainting after arranging gives freshly placed cells the right focused or unfocused
			// color.
			UpdateCellsBackground();
		}
		protected override void UnsubscribeCellsEvents() {
			base.UnsubscribeCellsEvents();
			foreach(View item in Cells) {
				CellView cellView = item as CellView;
				if(cellView != null) {
					cellView.Editor.IsFocusedChanged -= OnCellIsFocusedChanged;
				}
			}
		}
		void UpdateCellsBackground() {
			foreach(View item in Cells) {
				CellView cellView = item as CellView;
				if(cellView != null) {
					// Both the cell and its editor are painted, so the focused cell shows the
					// editor background and the others show the unfocused highlight.
					if(cellView.Editor.IsFocused) {
						cellView.BackgroundColor = CurrentTheme.EditorCustomizer.EditorBackgroundColor;
						cellView.Editor.BackgroundColor = CurrentTheme.EditorCustomizer.EditorBackgroundColor;
					} else {
						cellView.BackgroundColor = CurrentTheme.EditorCustomizer.UnfocusedCellHighlighting;
						cellView.Editor.BackgroundColor = CurrentTheme.EditorCustomizer.UnfocusedCellHighlighting;
					}
				}
			}
		}
		void IRowContentProviderDelegate.ContentInvalidated(bool hardDropCaches, bool softDropCaches) {
			// Both cache flags are ignored; any invalidation rebuilds the whole layout.
			RecreateLayout();
		}
		void IRowContentProviderDelegate.ContentArranged() {
			ArrangeChildren();
		}
		void IRowContentProviderDelegate.ContentUpdated() {
			UpdateLayout();
		}
		GridHitInfo IHitTestAccess.HitTest(Point location) {
			// The location is kept, but the cell info is fixed at index 0 with an empty rectangle,
			// so any point resolves to the row as a whole.
			return new GridHitInfo(this, location, NewItemRowContentProvider.NewItemRowHandle, new GridCellInfo(0, null, null, Rectangle.Zero), this, GridElementType.Row);
		}
	}
}
