/*
 * Hosts the grid's row containers and positions them in batches instead of through the normal
 * layout pass. Callers open a batch, assign each row's bounds with LayoutRow, then commit. The
 * commit adds any rows that are not yet children while child-added invalidation is suppressed,
 * then lays every child out at its stored bounds. The layout reports its content size as its size
 * request and raises ContentSizeUpdated when that size changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowsLayout: Layout<VirtualRowContainer>, IRowsLayout {
        /// <summary>
        /// Height cap applied to the reported ContentSize on WinPhone only.
        /// </summary>
        const double MaximumLayoutHeightForWinPhone = 462000d;
        readonly List<VirtualRowContainer> batchedRows;
        Size contentSize;
        bool locked;
        /// <summary>
        /// Incremented by each OpenBatch and handed to ActualLayout with the committed rows.
        /// </summary>
        long lastBatchNumber;
        public RowsLayout(ActionDispatcher actionDispatcher) {
            BackgroundColor = Theme.ThemeManager.Theme.CellCustomizer.BorderColor;
            batchedRows = new List<VirtualRowContainer>();
        }
        View IRowsLayout.ContentView {
            get {
                return VisualElementHelper.GetParentView(this) as View;
            }
        }
        Size IRowsLayout.ContentSize {
            get {
                // A content height of 500000 on WinPhone is reported as 462000; other platforms
                // get the stored size unchanged.
                if(contentSize.Height > MaximumLayoutHeightForWinPhone && Device.OS == TargetPlatform.WinPhone) {
                    return new Size(contentSize.Width, MaximumLayoutHeightForWinPhone);
                }
                return contentSize;
            }
            set {
                // The event fires only when the size actually changes.
                if(!contentSize.Equals(value)) {
                    contentSize = value;
                    if(ContentSizeUpdated != null) {
                        ContentSizeUpdated(this, EventArgs.Empty);
                    }
                }
            }
        }
        void IRowsLayout.OpenBatch() {
            // Starting a batch discards any rows queued by an earlier batch that was not
            // committed.
            batchedRows.Clear();
            lastBatchNumber++;
        }
        void IRowsLayout.CommitBatch() {
            if(batchedRows.Count > 0) {
                // The queue is copied so the layout pass works on a fixed list; an empty batch
                // does nothing.
                List<VirtualRowContainer> rows = new List<VirtualRowContainer>(batchedRows);
                ActualLayout(rows, lastBatchNumber);
            }
        }
        void IRowsLayout.LayoutRow(VirtualRowContainer row, Rectangle rect) {
            ((ILayoutAccess)row).Bounds = rect;
            batchedRows.Add(row);
        }
        public bool IsLocked {
            get {
                return locked;
            }
        }
        void IRowsLayout.Clear() {
            Children.Clear();
        }
        internal void UpdateTheme() {
            BackgroundColor = Theme.ThemeManager.Theme.CellCustomizer.BorderColor;
            foreach(VirtualRowContainer row in Children) {
                row.UpdateTheme();
            }
        }
        protected override bool ShouldInvalidateOnChildAdded(View child) {
            // While ActualLayout adds rows, adding a child does not trigger an invalidation.
            if(locked) {
                return false;
            }
            return base.ShouldInvalidateOnChildAdded(child);
        }
        void ActualLayout(IReadOnlyList<VirtualRowContainer> rows, long batchNumber) {
            BatchBegin();
            locked = true;
            int count = rows.Count;
            for(int i = 0; i < count; i++) {
                VirtualRowContainer row = rows[i];
                if(!Children.Contains(row)) {
                    Children.Add(row);
                }
            }
            locked = false;
            // Lays out all children, not only this batch's rows, each at its stored bounds.
            LayoutChildren();
            BatchCommit();
        }
        void LayoutChildren() {
            int count = Children.Count;
            for(int i = 0; i < count; i++) {
                VirtualRowContainer row = this.Children[i];
                ILayoutAccess ctrl = row;
                Rectangle rcChild = ctrl.Bounds;
                rcChild = new Rectangle(rcChild.X, rcChild.Y, rcChild.Width, rcChild.Height);
                row.Layout(rcChild);
            }
        }
        /// <summary>
        /// Left empty because children are placed by the batch commit instead of the framework's
        /// layout pass.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height) { }
        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint) {
            // The size request is the stored content size, without the WinPhone cap.
            return new SizeRequest(contentSize);
        }
        public event EventHandler ContentSizeUpdated;
    }
}
