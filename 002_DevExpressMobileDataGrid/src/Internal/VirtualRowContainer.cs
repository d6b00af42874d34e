/*
 * Base for a reusable grid row. All cells go into one RowInternalContent panel, and the container
 * tracks which row handle it shows and whether that row is selected. A virtualizer hides, wakes
 * and re-lays it out through IVirtualizerAccess. The content panel can be shifted horizontally and
 * snaps back to the row's origin whenever the row's size changes. Hit testing checks swipe buttons
 * before cells. Derived classes react to handle changes, reuse and selection.
 */
using DevExpress.Mobile.DataGrid.Theme;
using System.Collections.Generic;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	public abstract class VirtualRowContainer : RowContainerBase, IVirtualizerAccess, ILayoutAccess, IVirtualRowContainerNativeAccess {
		private IVirtualRowContainerNativeElement nativeElement;
		private int rowHandle;
		/// <summary>
		/// Last allocated size; only a real change resets the content position.
		/// </summary>
		private Size previousSize;

		Rectangle ILayoutAccess.Bounds { get; set; }
		bool IVirtualizerAccess.IsDisposed { set { isDisposed = value; } }
		private bool isDisposed = false;
		IVirtualRowContainerNativeElement IVirtualRowContainerNativeAccess.NativeElement { get { return NativeElement; } set { nativeElement = value; } }
		
		protected abstract void AwakeForReuse();
		protected RowInternalContent InternalContent { get; set; }
		private IVirtualRowContainerNativeElement NativeElement { get { return nativeElement; } }
		protected abstract void OnRowIndexChanged();
		protected ISelectedRowHandleProvider SelectedRowHandleProvider { get; private set; }
		/// <summary>
		/// Compared against the provider's current selected handle on each read, so it never goes
		/// stale.
		/// </summary>
		protected bool IsSelected { get { return SelectedRowHandleProvider.SelectedRowHandle == rowHandle; } }
		internal List<SwipeButton> SwipeButtons { get; set; }
		public int RowHandle {
			get {
				return rowHandle;
			}
			set {
				// OnRowIndexChanged runs only for a different handle.
				if(rowHandle != value) {
					rowHandle = value;
					OnRowIndexChanged();
				}
			}
		}
		public bool IsHidden {
			set {
				// Without a native element (no platform renderer) the row itself is hidden.
				if(NativeElement != null)
					NativeElement.IsHidden = value;
				else
					IsVisible = !value;
			}
		}
		
		public VirtualRowContainer(IRowContentProvider rowContentProvider, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider) : base(rowContentProvider) {
			// InternalContent must exist before any layout work, because AddChildToContent and
			// ClearChildren use it. The handle is written to the field, which skips the setter, so
			// OnRowIndexChanged is called explicitly. SelectedRowHandleProvider is set before that
			// call so IsSelected works inside it.
			SwipeButtons = new List<SwipeButton>();
			this.rowHandle = rowHandle;
			InternalContent = new RowInternalContent() ;
			Children.Add(InternalContent);
			MoveRowToStart();
			SelectedRowHandleProvider = selectedRowHandleProvider;
			BackgroundColor = CurrentTheme.CellCustomizer.BorderColor;
			OnRowIndexChanged();
			RecreateLayout();
			IsClippedToBounds = true;
			// Starts from the bounds at construction, so the first allocation of a different size
			// moves the content to the start.
			previousSize = Bounds.Size;
		}
		protected override GridCellInfo GetCellInfoByPositionCore(double x) {
			// A swipe button under the point wins over any cell and is reported with cell index
			// -1.
			foreach(var swipeButton in SwipeButtons){
				if(CellInfoHelper.CheckPositionInChild(x, swipeButton, swipeButton.X, swipeButton.ActualWidth)) {
					return new GridCellInfo(-1, swipeButton, null, swipeButton.Bounds);	
				}
			}
			return base.GetCellInfoByPositionCore(x);
		}
		#region IVirtualizerAccess implemetation
		void IVirtualizerAccess.DisposeForReuse() {
			// Hides the row before the derived cleanup runs. Waking reverses the order: show, run
			// the derived hook, then re-arrange children.
			IsHidden = true;
			DisposeForReuse();
		}
		void IVirtualizerAccess.AwakeForReuse() {
			IsHidden = false;
			AwakeForReuse();
			ArrangeChildren();
		}
		void IVirtualizerAccess.UpdateLayout() {
			UpdateLayout();
		}
		void IVirtualizerAccess.UpdateAllChild() {
			ArrangeChildren();
		}
		#endregion
		public void UpdateCell(int Col) {
			if(Cells[Col] != null) {
				// A cell that is not a CellView reaches UpdateCellColor as null.
				UpdateCellColor(Cells[Col] as CellView);
			}
		}
		protected virtual void UpdateCellColor(CellView cell) { }
		public abstract void UpdateRowSelection();
		protected virtual void DisposeForReuse() { }
		internal override void UpdateTheme() {
			BackgroundColor = CurrentTheme.HeaderCustomizer.BorderColor;
			RecreateLayout();
		}
		protected override void AddChildToContent(View item) {
			InternalContent.Children.Add(item);
		}
		protected override void ClearChildren() {
			// Cells live in InternalContent, so both that panel and the scroll view are cleared.
			ScrollView.Children.Clear();
			InternalContent.Children.Clear();
		}
		protected override void OnSizeAllocated(double width, double height) {
			base.OnSizeAllocated(width, height);
			// Reallocating the same size keeps any shift made by MoveRowToDistance.
			if(previousSize.Width != width || previousSize.Height != height) {
				previousSize = new Size(width, height);
				MoveRowToStart();
			}
		}
		public void MoveRowToDistance(double distance) {
			// Shifts add up: two calls with 20 move the content 40 from where it started, and
			// MoveRowToStart brings it back.
			Rectangle bounds = InternalContent.Bounds;
			InternalContent.Layout(new Rectangle(bounds.X + distance, bounds.Y, bounds.Width, bounds.Height));
		}
		public void MoveRowToStart() {
			// Lays the content out at the origin at the row's full size.
			InternalContent.Layout(new Rectangle(0, 0, Bounds.Width, Bounds.Height));
		}
	}
}
