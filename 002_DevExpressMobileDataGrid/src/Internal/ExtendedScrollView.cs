/*
 * Scroll view that relays scrolling both ways between itself and an IScrollViewDelegate. Offset
 * changes go to the delegate, whether they come from the Scrolled event or are pushed in through
 * SetOffset. The delegate's ScrolledTo requests move either a registered native scroll view or
 * this view. Its size is also forwarded to the delegate on each allocation, and the
 * pull-to-refresh settings raise property-change notices under their own names.
 */
using DevExpress.Mobile.DataGrid.Theme;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class ExtendedScrollView : ScrollView, IExtendedScrollView, IScrollAccess {
		public event System.EventHandler RefreshStarted;
		bool isPullToRefreshEnabled;
		public ICommand PullToRefreshCommand {
			set {
				pullToRefreshCommand = value;
				OnPropertyChanged("PullToRefreshCommand");
			}
		}
		public Color RefreshColor {
			set {
				refreshColor = value;
				OnPropertyChanged("RefreshColor");
			}
		}
		Point offset;
		public Point Offset {
			get { return offset; }
		}
		Color refreshColor;
		ICommand pullToRefreshCommand;
		IScrollViewDelegate scrollDelegate;
		INativeScrollView nativeScrollView;
		public IScrollViewDelegate Delegate {
			set {
				// Swapping delegates moves the ScrolledTo subscription, so the old delegate no
				// longer drives scrolling, and then remeasures; assigning the same delegate again
				// does nothing.
				if(scrollDelegate != value) {
					if(scrollDelegate != null) scrollDelegate.ScrolledTo -= ScrollTo;
					scrollDelegate = value;
					if(scrollDelegate != null) scrollDelegate.ScrolledTo += ScrollTo;
					InvalidateMeasure();
					InvalidateLayout();
				}
			}
		}
		public bool IsPullToRefreshEnabled {
			set {
				// The notice is raised only when the value actually changes.
				if (isPullToRefreshEnabled != value) {
					isPullToRefreshEnabled = value;
					OnPropertyChanged("IsPullToRefreshEnabled");
				}
			}
		}
		public bool PreventAndroidScrolling { get; set; }
		public ExtendedScrollView() {
			PreventAndroidScrolling = false;
			// Without a native view the scroll view's own offset is the one to follow.
			Scrolled += (sender, e) => ((IExtendedScrollView)this).SetOffset(new Point(e.ScrollX, e.ScrollY));
		}
		void IExtendedScrollView.RegisterNativeScrollView(INativeScrollView nativeScrollView) {
			this.nativeScrollView = nativeScrollView;
		}
		void IExtendedScrollView.SetOffset(Point offset) {
			// Only real changes reach the delegate, so repeated reports of the same position raise
			// nothing.
			if(this.offset != offset) {
				this.offset = offset;
				RaiseScrollEvent();
			}
		}
		void ScrollTo(object sender, ScrolledToEventArgs e) {
			// Without a native view the scroll view's own position moves. Scrolling is never
			// animated here.
			if (nativeScrollView != null)
				nativeScrollView.ScrollTo(e.Offset, false);
			else
				((IScrollViewController)this).SetScrolledPosition(e.Offset.X, e.Offset.Y);
		}
		void RaiseScrollEvent() {
			if(scrollDelegate != null)
				scrollDelegate.SetOffset(offset);
		}
		protected override void OnSizeAllocated(double width, double height) {
			base.OnSizeAllocated(width, height);
			// Size is forwarded after the base allocation; without a delegate it is not kept
			// anywhere.
			if(scrollDelegate != null) {
				scrollDelegate.SetSize(new Size(width, height));
			}
		}
		/// <summary>
		/// Exposes the base ScrollToAsync through IScrollAccess.
		/// </summary>
		Task IScrollAccess.ScrollToAsync(double x, double y, bool animated) {
			return base.ScrollToAsync(x, y, animated);
		}
	}
}
