/*
 * HeadersContainer lays out one header cell per visible column and answers hit tests on them,
 * while HeaderContentProvider builds those cells and fills in each caption and sort arrow. The
 * container registers itself as the provider's delegate, so a content invalidation rebuilds its
 * layout, an arrangement re-arranges its children and an update refreshes the layout. Every header
 * cell is bound to a GridColumnData that wraps its column.
 */
using DevExpress.Data;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// The column headers, one cell per visible column laid out like the data cells below them.
	/// </summary>
	public class HeadersContainer : RowContainerBase, IRowContentProviderDelegate, IHitTestAccess {
		public HeadersContainer(IRowContentProvider headerContentProvider) : base(headerContentProvider) {
			headerContentProvider.RegisterDelegate(this);
			// The container itself takes the border color, so any part of it that the header items
			// leave uncovered shows as border.
			BackgroundColor = CurrentTheme.HeaderCustomizer.BorderColor;
			RecreateLayout();
		}
		protected override Size GetCellSize(int cellIndex) {
			// Every header cell takes the height the provider gives for row 0, so all headers
			// share one height.
			return new Size(RowContentProvider.GetCellWidth(cellIndex), RowContentProvider.GetRowHeight(0));
		}
		protected override BaseCellView GetCellView(int cellIndex) {
			BaseCellView view = RowContentProvider.CreateView(cellIndex);
			// The binding context is set before the view is returned, so a new cell is never shown
			// unbound.
			UpdateCellData(view, cellIndex);
			return view;
		}
		protected override void UpdateCellData(BaseCellView cellView, int cellIndex) {
			if(cellView != null)
				cellView.BindingContext = new GridColumnData(RowContentProvider.GetColumn(cellIndex));
		}
		protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			item.BackgroundColor = CurrentTheme.HeaderCustomizer.BackgroundColor;
			CurrentTheme.HeaderCustomizer.LocateHeaderViewInPanel(item, itemRect, isFirst, isLast, isLeftFixedColumnBorder, isRightFixedColumnBorder);
		}
		internal override void UpdateTheme() {
			// Both colors are read again: the border color here, and the header background in
			// CustomizeAndLocateItem as the rebuilt layout places each item.
			BackgroundColor = CurrentTheme.HeaderCustomizer.BorderColor;
			RecreateLayout();
		}
		void IRowContentProviderDelegate.ContentInvalidated(bool hardDropCaches, bool softDropCaches) {
			RecreateLayout();
		}
		void IRowContentProviderDelegate.ContentArranged() {
			ArrangeChildren();
		}
		void IRowContentProviderDelegate.ContentUpdated() {
			UpdateLayout();
		}
		/// <summary>
		/// Null outside the headers or where no header lies.
		/// </summary>
		GridHitInfo IHitTestAccess.HitTest(Point location) {
			// The location is in the container's own coordinates, and the right and bottom edges
			// are exclusive, so a point with X equal to Width misses.
			if(location.Y < 0 || location.X < 0 || Width <= location.X || Height <= location.Y)
				return null;
			GridCellInfo cellInfo = GetCellInfoByPosition(location.X);
			// A position past the last column yields a cell info without a column, which counts as
			// no header.
			if(cellInfo.Column == null)
				return null;
			// Headers belong to no row, so the row handle is -1; the container serves as both the
			// relative view and the row container.
			return new GridHitInfo(this, location, -1, cellInfo, this, GridElementType.Header);
		}
	}
	/// <summary>
	/// Header cells: the column's HeaderTemplate when it is a template column with one, else its
	/// caption with an arrow for the sort order.
	/// </summary>
	public class HeaderContentProvider : BaseContentProvider {
		public HeaderContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData)
			: base(dataController, rowHeight, horizontalScrollingData) {
		}
		/// <summary>
		/// The provider has no data rows or groups, so data changes are ignored.
		/// </summary>
		protected override int RowCount { get { return 0; } }
		protected override int GroupCount { get { return 0; } }
		protected override void HandleDataChanged(object sender, GridDataControllerDataChangedEventArgs args) { }
		protected override object GetCellIdentifier(int cellHandle) {
			// A cell is identified by its column.
			return VisibleColumns[cellHandle];
		}
		protected override BaseCellView CreateView(int cellHandle) {
			GridColumn column = VisibleColumns[cellHandle];
			SimplyCellView view = new SimplyCellView();
			TemplateColumn templateColumn = column as TemplateColumn;
			if(templateColumn != null && templateColumn.HeaderTemplate != null) {
				// A template header replaces the default content, so SetCaption leaves it
				// untouched because it is not a StackLayout.
				view.Content = templateColumn.HeaderTemplate.CreateContent() as View;
				return view;
			}
			Label caption = new Label {
				LineBreakMode = LineBreakMode.TailTruncation,
				XAlign = column.GetTextContentAlignment(),
				YAlign = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			CurrentTheme.HeaderCustomizer.Font.ApplyToLabel(caption);
			Image arrow = new Image { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
			StackLayout content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 2, Padding = CurrentTheme.CellCustomizer.Padding };
			content.Children.Add(caption);
			// SetCaption finds the label at child 0 and the arrow at child 1, so this order must
			// stay.
			content.Children.Add(arrow);
			view.Content = content;
			SetCaption(view, column);
			return view;
		}
		protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) {
			// A recycled cell gets its caption and arrow refreshed for the column it now shows.
			SetCaption(cellView, VisibleColumns[cellHandle]);
		}
		void SetCaption(BaseCellView view, GridColumn column) {
			StackLayout content = view.Content as StackLayout;
			if(content == null)
				return;
			((Label)content.Children[0]).Text = column.ActualCaption;
			Image arrow = (Image)content.Children[1];
			// With no sort order the arrow is only hidden, and its old Source stays.
			arrow.IsVisible = column.SortOrder != ColumnSortOrder.None;
			if(column.SortOrder == ColumnSortOrder.Ascending)
				arrow.Source = CurrentTheme.HeaderCustomizer.CreateArrowUpImageSource();
			else if(column.SortOrder == ColumnSortOrder.Descending)
				arrow.Source = CurrentTheme.HeaderCustomizer.CreateArrowDownImageSource();
		}
		protected override CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
			// Header cells carry no cell data.
			return null;
		}
	}
}
