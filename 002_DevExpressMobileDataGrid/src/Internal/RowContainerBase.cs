using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Theme;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A strip of cells (a data row, the headers, the summaries). Left fixed cells stay at the
	/// start and right fixed cells at the end of the visible width; the others start after the
	/// left ones and move with the horizontal offset. Fixed cells are added last so they lie on
	/// top of the cells that scroll under them.
	/// </summary>
	public abstract class RowContainerBase : Layout<View> {
		readonly IRowContentProvider rowContentProvider;
		readonly List<BaseCellView> cells = new List<BaseCellView>();
		readonly ScrollAreaView scrollView = new ScrollAreaView();
		List<BaseCellView> leftFixedCells = new List<BaseCellView>();
		List<BaseCellView> rightFixedCells = new List<BaseCellView>();
		protected RowContainerBase(IRowContentProvider rowContentProvider) {
			this.rowContentProvider = rowContentProvider;
			IsClippedToBounds = true;
		}
		protected IRowContentProvider RowContentProvider { get { return rowContentProvider; } }
		protected ThemeBase CurrentTheme { get { return ThemeManager.Theme; } }
		protected IReadOnlyList<BaseCellView> Cells { get { return cells; } }
		protected ScrollAreaView ScrollView { get { return scrollView; } }
		protected virtual int ViewsCount { get { return RowContentProvider.CellsCount; } }
		protected abstract BaseCellView GetCellView(int cellIndex);
		protected abstract void UpdateCellData(BaseCellView cellView, int cellIndex);
		protected abstract void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
		protected virtual Size GetCellSize(int cellIndex) {
			return new Size(RowContentProvider.GetCellWidth(cellIndex), RowContentProvider.GetRowHeight(0));
		}
		protected virtual List<BaseCellView> CreateLeftFixedCells() {
			return GetCellsByFixedStyle(FixedStyle.Left);
		}
		protected virtual List<BaseCellView> CreateRightFixedCells() {
			return GetCellsByFixedStyle(FixedStyle.Right);
		}
		List<BaseCellView> GetCellsByFixedStyle(FixedStyle style) {
			List<BaseCellView> result = new List<BaseCellView>();
			for(int i = 0; i < cells.Count; i++)
				if(cells[i] != null && RowContentProvider.GetFixedStyle(i) == style)
					result.Add(cells[i]);
			return result;
		}
		/// <summary>
		/// Where the first scrolling cell starts: after the left fixed cells, less the offset.
		/// </summary>
		protected virtual double GetStartPosition() {
			return GetWidth(leftFixedCells) - RowContentProvider.HorizontalOffset;
		}
		double GetWidth(List<BaseCellView> fixedCells) {
			double width = 0;
			for(int i = 0; i < cells.Count; i++)
				if(cells[i] != null && fixedCells.Contains(cells[i]))
					width += GetCellSize(i).Width;
			return width;
		}
		protected virtual void AddChildToContent(View item) {
			Children.Add(item);
		}
		protected virtual void ClearChildren() {
			Children.Clear();
		}
		protected virtual void ArrangeFinished() {
		}
		protected virtual void UnsubscribeCellsEvents() {
			foreach(BaseCellView cell in cells)
				if(cell != null)
					cell.UnsubscribeEvents();
		}
		internal virtual void UpdateTheme() {
			RecreateLayout();
		}
		public GridCellInfo GetCellInfoByPosition(double x) {
			return GetCellInfoByPositionCore(x);
		}
		/// <summary>
		/// Fixed cells are tested first, as they lie on top. A point on no cell gives a cell info
		/// with no view.
		/// </summary>
		protected virtual GridCellInfo GetCellInfoByPositionCore(double x) {
			GridCellInfo info = FindCell(x, true);
			return info ?? FindCell(x, false) ?? new GridCellInfo(-1, null, null, Rectangle.Zero);
		}
		GridCellInfo FindCell(double x, bool isFixed) {
			for(int i = 0; i < cells.Count; i++) {
				BaseCellView cell = cells[i];
				if(cell == null || isFixed != (leftFixedCells.Contains(cell) || rightFixedCells.Contains(cell)))
					continue;
				VisualElement parent = cell.Parent as VisualElement;
				double offset = parent != null && parent != this ? parent.X : 0;
				if(CellInfoHelper.CheckPositionInChild(x, cell, cell.X + offset, cell.Width))
					return new GridCellInfo(i, cell, RowContentProvider.GetColumn(i), new Rectangle(cell.X + offset, cell.Y, cell.Width, cell.Height));
			}
			return null;
		}
		/// <summary>
		/// Builds the cells again from the provider; the old views go back to it for reuse.
		/// </summary>
		protected void RecreateLayout() {
			UnsubscribeCellsEvents();
			ClearChildren();
			foreach(BaseCellView cell in cells)
				RowContentProvider.ReleaseView(cell);
			cells.Clear();
			int count = ViewsCount;
			for(int i = 0; i < count; i++)
				cells.Add(GetCellView(i));
			leftFixedCells = CreateLeftFixedCells();
			rightFixedCells = CreateRightFixedCells();
			foreach(BaseCellView cell in cells)
				if(cell != null && !leftFixedCells.Contains(cell) && !rightFixedCells.Contains(cell))
					AddChildToContent(cell);
			foreach(BaseCellView cell in cells)
				if(cell != null && (leftFixedCells.Contains(cell) || rightFixedCells.Contains(cell)))
					AddChildToContent(cell);
			ArrangeChildren();
		}
		/// <summary>
		/// Refreshes every cell's data, then places the cells again.
		/// </summary>
		protected void UpdateLayout() {
			for(int i = 0; i < cells.Count; i++)
				UpdateCellData(cells[i], i);
			ArrangeChildren();
		}
		protected void ArrangeChildren() {
			// Cells made for other columns wait for their rebuild (a column was shown or hidden).
			if(cells.Count != ViewsCount)
				return;
			double x = GetStartPosition();
			double leftX = 0;
			double rightX = RowContentProvider.VisibleRowWidth - GetWidth(rightFixedCells);
			BaseCellView lastLeft = leftFixedCells.Count > 0 ? leftFixedCells[leftFixedCells.Count - 1] : null;
			BaseCellView firstRight = rightFixedCells.Count > 0 ? rightFixedCells[0] : null;
			for(int i = 0; i < cells.Count; i++) {
				BaseCellView cell = cells[i];
				if(cell == null)
					continue;
				Size size = GetCellSize(i);
				Rectangle rect;
				if(leftFixedCells.Contains(cell)) {
					rect = new Rectangle(leftX, 0, size.Width, size.Height);
					leftX += size.Width;
				} else if(rightFixedCells.Contains(cell)) {
					rect = new Rectangle(rightX, 0, size.Width, size.Height);
					rightX += size.Width;
				} else {
					rect = new Rectangle(x, 0, size.Width, size.Height);
					x += size.Width;
				}
				CustomizeAndLocateItem(cell, rect, i == 0, i == cells.Count - 1, cell == lastLeft, cell == firstRight);
			}
			ArrangeFinished();
		}
		protected override void LayoutChildren(double x, double y, double width, double height) {
			ArrangeChildren();
		}
	}
}
