/*
 * Wraps standard collection-change arguments in a subclass that carries a mutable row handle. The
 * handle starts at the change's index, or at int.MinValue for a reset. Create copies any arguments
 * into this type and keeps the handle when the source already carried one. SetRowHandle writes
 * only to arguments of this type and leaves plain arguments untouched.
 */
using System.Collections;
using System.Collections.Specialized;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Collection change that carries the row handle the change ends at. A layer that handles
	/// the change writes the handle back through SetRowHandle, so the caller that raised it
	/// learns where the row went.
	/// </summary>
	public class CustomNotifyCollectionChangedEventArgs : NotifyCollectionChangedEventArgs {
		public int RowHandle { get; set; }
		public CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action) : base(action) {
			// A reset has no index, so the handle starts at int.MinValue.
			RowHandle = int.MinValue;
		}
		public CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList changedItems, int startingIndex) : base(action, changedItems, startingIndex) {
			RowHandle = startingIndex;
		}
		public CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList newItems, IList oldItems, int startingIndex) : base(action, newItems, oldItems, startingIndex) {
			RowHandle = startingIndex;
		}
		public CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList changedItems, int index, int oldIndex) : base(action, changedItems, index, oldIndex) {
			// For a move, the handle is the new index, where the row ends up.
			RowHandle = index;
		}
		public static CustomNotifyCollectionChangedEventArgs Create(NotifyCollectionChangedEventArgs e) {
			CustomNotifyCollectionChangedEventArgs result;
			// Each action is rebuilt with the matching base constructor: Replace uses
			// NewStartingIndex, and Move passes the new index, then the old. Any other action,
			// Reset included, becomes a plain Reset without items.
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					result = new CustomNotifyCollectionChangedEventArgs(e.Action, e.NewItems, e.NewStartingIndex);
					break;
				case NotifyCollectionChangedAction.Remove:
					result = new CustomNotifyCollectionChangedEventArgs(e.Action, e.OldItems, e.OldStartingIndex);
					break;
				case NotifyCollectionChangedAction.Replace:
					result = new CustomNotifyCollectionChangedEventArgs(e.Action, e.NewItems, e.OldItems, e.NewStartingIndex);
					break;
				case NotifyCollectionChangedAction.Move:
					result = new CustomNotifyCollectionChangedEventArgs(e.Action, e.NewItems, e.NewStartingIndex, e.OldStartingIndex);
					break;
				default:
					result = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
					break;
			}
			// The handle is copied after construction so a handle some layer already wrote back
			// wins over the index the constructor set.
			CustomNotifyCollectionChangedEventArgs custom = e as CustomNotifyCollectionChangedEventArgs;
			if(custom != null)
				result.RowHandle = custom.RowHandle;
			return result;
		}
		public static void SetRowHandle(NotifyCollectionChangedEventArgs e, int rowHandle) {
			CustomNotifyCollectionChangedEventArgs custom = e as CustomNotifyCollectionChangedEventArgs;
			if(custom != null)
				custom.RowHandle = rowHandle;
		}
	}
}
