/*
 * Shows the single row of total summaries. It lays out one cell per provider cell, sized from the
 * column width and the height of row 0, and binds each cell view to the provider's cell data for
 * row 0. The container registers as the provider's delegate: invalidation rebuilds the layout,
 * arrangement re-arranges children and updates refresh the layout. Hit testing maps a point inside
 * the bounds to a cell and reports it as a TotalSummary element.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class TotalSummaryContainer : RowContainerBase, IRowContentProviderDelegate, IHitTestAccess {
		public TotalSummaryContainer(IRowContentProvider rowContentProvider)
			: base(rowContentProvider) {
			// Registration lets the provider call back through the IRowContentProviderDelegate
			// members below.
			rowContentProvider.RegisterDelegate(this);
			// The container takes the summary border colour, while each cell gets the summary
			// background colour in CustomizeAndLocateItem.
			BackgroundColor = CurrentTheme.TotalSummaryCustomizer.BorderColor;
		}
		protected override int ViewsCount {
			get { return RowContentProvider.CellsCount; }
		}
		protected override void CustomizeAndLocateItem(Xamarin.Forms.View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			item.BackgroundColor = CurrentTheme.TotalSummaryCustomizer.BackgroundColor;
			CurrentTheme.TotalSummaryCustomizer.LocateSummaryViewInPanel(item, itemRect, isFirst, isLast, isLeftFixedColumnBorder, isRightFixedColumnBorder);
		}
		protected override Size GetCellSize(int cellIndex) {
			// Every cell uses the height of row 0, the only row this container shows.
			return new Size(RowContentProvider.GetCellWidth(cellIndex), RowContentProvider.GetRowHeight(0));
		}
		protected override BaseCellView GetCellView(int cellIndex) {
			BaseCellView view = RowContentProvider.CreateView(cellIndex);
			UpdateCellData(view, cellIndex);
			return view;
		}
		protected override void UpdateCellData(BaseCellView cellView, int cellIndex) {
			if(cellView != null) {
				// Row 0 is requested because there is a single summary row. Null cell data, which
				// the provider returns for columns without a summary, leaves the view's
				// BindingContext unchanged.
				CellData cellData = RowContentProvider.GetCellData(0, cellIndex, null);
				if(cellData != null)
					cellView.BindingContext = cellData.Value;
			}
		}
		internal override void UpdateTheme() {
			// On a theme refresh the container takes the header border colour, not the summary
			// border colour the constructor used.
			BackgroundColor = CurrentTheme.HeaderCustomizer.BorderColor;
			RecreateLayout();
		}
		#region IRowContentProviderDelegate Members
		void IRowContentProviderDelegate.ContentInvalidated(bool hardDropCaches, bool softDropCaches) {
			RecreateLayout();
		}
		void IRowContentProviderDelegate.ContentArranged() {
			ArrangeChildren();
		}
		void IRowContentProviderDelegate.ContentUpdated() {
		    UpdateLayout();
		}
		#endregion
		#region IHitTestAccess Members
		GridHitInfo IHitTestAccess.HitTest(Point location) {
			// The edges are half-open: with Width 300, X = 299.9 hits and X = 300 returns null, as
			// does any negative coordinate.
			if(location.Y < 0 || location.X < 0 || Width <= location.X || Height <= location.Y)
				return null;
			// The row handle is -1 because the summary row is not a data row.
			return new GridHitInfo(this, location, -1, GetCellInfoByPosition(location.X), this, GridElementType.TotalSummary);
		}
		#endregion
	}
}
