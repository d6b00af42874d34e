/*
 * Supplies a single read-only BarColor, the same shape as the Android refresh contract.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IWinPhoneRefreshCustomizer {
		Color BarColor { get; }
	}
}
