/*
 * Carries a GridHitInfo to handlers of a grid hit event.
 */
using System;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	public class HitEventArgs : EventArgs {
		public GridHitInfo hitinfo;
		public HitEventArgs(GridHitInfo hit) {
			hitinfo = hit;
		}
	}
}
