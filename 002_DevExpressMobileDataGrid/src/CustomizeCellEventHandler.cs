/*
 * Declares the handler signature for cell customization, which takes only event args.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void CustomizeCellEventHandler(CustomizeCellEventArgs e);
}
