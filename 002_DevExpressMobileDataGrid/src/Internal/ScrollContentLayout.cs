/*
 * Hosts the grid's rows layout, the edit-row layout and an optional load-more footer, and
 * positions them vertically through LayoutCalculator. The scroll view reports offset and size
 * here; they are passed on to the row virtualizer, and offsets are also checked against the footer
 * to start a load and then scroll the footer back out of view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Mobile.Core;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class ScrolledToEventArgs : EventArgs {
		readonly Point offset;
		public Point Offset { get { return offset; } }
		public ScrolledToEventArgs(Point offset) {
			this.offset = offset;
		}
	}
	public class ScrollContentLayout : Layout<View>, IScrollViewDelegate {
		IScrollViewDelegate rowVirtualizer;
		readonly List<ScrollElement> elements = new List<ScrollElement>();

		LoadMoreScrollElement loadMore;
		Size viewSize;

		IScrollAccess scroll;
		Point offset;
		Task hideLoadMoreTask;

		/// <summary>
		/// Subscriptions are attached directly to the virtualizer; nothing is stored here.
		/// </summary>
		public event EventHandler<ScrolledToEventArgs> ScrolledTo {
			add { rowVirtualizer.ScrolledTo += value; }
			remove { rowVirtualizer.ScrolledTo -= value; }
		}
		public LoadMoreScrollElement LoadMore { get { return loadMore; } }
		ScrollContentLayout.LayoutCalculator calculator;
		
		public ScrollContentLayout(IScrollAccess scroll, 
			RowsLayout rowsLayout,
			EditRowLayout editRowLayout,
			IScrollViewDelegate rowVirtualizer,
			double rowHeight) {
			this.scroll = scroll;
			this.rowVirtualizer = rowVirtualizer;
			// The calculator shares the elements list, so footer additions and removals are seen
			// by it.
			calculator = new LayoutCalculator(elements);
			
			// Only on Windows Phone does a content size change trigger a relayout.
			if (Device.OS == TargetPlatform.WinPhone)
				rowsLayout.ContentSizeUpdated += RowsLayout_ContentSizeUpdated;

			LoadMoreView loadMoreContainer = new LoadMoreView(rowHeight);
			// The footer is created here but joins the elements and children only once
			// LoadMoreSettingsChanged enables it.
			loadMore = new LoadMoreScrollElement(loadMoreContainer, LayoutAlignment.End);
			
			// LayoutChildren pairs Children[i] with elements[i] by index, so both lists must stay
			// in the same order; the footer is always appended to both at the end.
			elements.Add(new RowsScrollElement(rowsLayout, LayoutAlignment.Fill));
			elements.Add(new EditRowScrollElement(editRowLayout, LayoutAlignment.Fill, rowsLayout));

			foreach (ScrollElement element in elements)
				Children.Add(element.View);
		}
		void IScrollViewDelegate.SetOffset(Point offset) {
			// Repeated offsets are ignored, so neither the virtualizer nor the footer check runs
			// again.
			if(this.offset != offset) {
				this.offset = offset;
				rowVirtualizer.SetOffset(offset);
				LookAtLoadMore(offset);
			}
		}		
		void IScrollViewDelegate.SetSize(Size size) {
			// The virtualizer gets the size first, then the footer position is recomputed from it.
			rowVirtualizer.SetSize(size);
			
			viewSize = size;
			
			calculator.CalculateBoundsAndSetLocations(viewSize);
		}
		void LookAtLoadMore(Point offset) {
			// One load per arrival: skipped while a hide scroll is still running or a load is in
			// progress.
			if ((hideLoadMoreTask != null && !hideLoadMoreTask.IsCompleted) || loadMore.LoadMoreInProcess)
				return;
			if (loadMore.ShowLoadMore) {
				// Fires when the footer bottom, less 2, is within the viewport. Example: footer at
				// 1000, 50 high, view height 400: triggers once offset Y reaches 648.
				if (loadMore.LocationY + loadMore.Bounds.Height - 2 <= offset.Y + viewSize.Height) {
					loadMore.StartLoadMore();
					// Hiding and stopping are queued on the background dispatcher, not done
					// inline.
					ActionDispatcher.BackgroudDispatcher.Equeue(() => {
						HideLoadMore();
						loadMore.StopLoadMore();
					});
				}
			}
		}
		void HideLoadMore() {
			// Scrolls so the viewport bottom meets the footer top, only if the footer is partly
			// visible. Example: footer at 1000, view height 400 scrolls to 600.
			if (offset.Y + viewSize.Height > loadMore.LocationY)
				hideLoadMoreTask = scroll.ScrollToAsync(0, loadMore.LocationY - viewSize.Height, true);
		}
		void RowsLayout_ContentSizeUpdated(object sender, EventArgs e) {
			InvalidateLayout();
		}
		protected override void LayoutChildren(double x, double y, double width, double height) {			
			calculator.CalculateBoundsAndSetLocations(viewSize);
			
			// Each child spans the full width at its element's LocationY with its element's
			// height.
			for (int i = 0; i < Children.Count; i++)
				if (elements.Count > i)
					Children[i].Layout(new Rectangle(x, y + elements[i].LocationY, width, elements[i].Bounds.Height));
		}
		protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint) {
			return new SizeRequest(calculator.CalculateBoundsAndSetLocations(viewSize));
		}

		public void LoadMoreSettingsChanged(bool showLoadMore, ICommand command) {
			// The command is always replaced; visibility changes only when the flag changes, and
			// the Contains checks keep both lists free of duplicates.
			loadMore.LoadMoreCommand = command;
			if (loadMore.ShowLoadMore != showLoadMore) {
				loadMore.ShowLoadMore = showLoadMore;
				if (loadMore.ShowLoadMore) {
					if (!elements.Contains(loadMore)) {
						elements.Add(loadMore);
					}
					if (!Children.Contains(loadMore.View)) {
						Children.Add(loadMore.View);
					}
					loadMore.View.IsVisible = true;
					InvalidateLayout();
				} else {
					if (elements.Contains(loadMore)) {
						elements.Remove(loadMore);
						if (Children.Contains(loadMore.View)) {
							Children.Remove(loadMore.View);
						}
						InvalidateLayout();
					}
				}
			}
		}

		// We need separate class to avoid "layout recursion detected" warning (reference to this in cycle will do).
		class LayoutCalculator {
			readonly List<ScrollElement> elements;
			Size ContentSize;
			
			public LayoutCalculator(List<ScrollElement> elements) {
				this.elements = elements;
			}
			double LocateLoadMore(ScrollElement loadMore, Size viewSize, double contentHeight) {
				// The footer sits at the viewport bottom when content is shorter than the view,
				// otherwise right after the content. Example: content 300, view 500, footer 50
				// high gives LocationY 500 and total 550.
				loadMore.LocationY = contentHeight <= viewSize.Height ? viewSize.Height : contentHeight;
				return loadMore.LocationY + loadMore.Bounds.Height;
			}

			/// <summary>
			/// Fill-aligned elements overlap, so height is their largest height, not a sum; width
			/// is the widest element. Only the footer's LocationY is set here.
			/// </summary>
			public Size CalculateBoundsAndSetLocations(Size viewSize) {
				double calculatedHeight = 0;
				double calculatedWidth = 0;
				
				LoadMoreScrollElement loadMore = null;

				foreach (ScrollElement element in elements) {
					// element sizes can be calculated only after Layout
					if (element.Alignment == LayoutAlignment.Fill) {
						if (calculatedHeight < element.Bounds.Height)
							calculatedHeight = element.Bounds.Height;
					}
					if (calculatedWidth < element.Bounds.Width)
						calculatedWidth = element.Bounds.Width;

					if (element is LoadMoreScrollElement)
						loadMore = (LoadMoreScrollElement)element;
				}
				
				if (loadMore != null && loadMore.ShowLoadMore)
					calculatedHeight = LocateLoadMore(loadMore, viewSize, calculatedHeight);

				ContentSize = new Size(calculatedWidth, calculatedHeight);

				return ContentSize;
			}
		}
	}
}
