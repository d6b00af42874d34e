/*
 * Scroll view bridge that raises ScrolledTo and accepts offset and size updates.
 */
using System;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public interface IScrollViewDelegate {
        event EventHandler<ScrolledToEventArgs> ScrolledTo;
		void SetOffset(Point offset);
		void SetSize(Size size);
	}
}
