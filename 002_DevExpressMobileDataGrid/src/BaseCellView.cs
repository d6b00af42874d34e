using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// A view that fills one cell of a row, header or summary strip.
	/// </summary>
	public abstract class BaseCellView : ContentView {
		/// <summary>
		/// Releases the handlers the view holds before it is dropped or handed to another cell.
		/// </summary>
		public abstract void UnsubscribeEvents();
	}
}
