/*
 * Declares the sender-and-args handler type for custom summary events.
 */
namespace DevExpress.Mobile.DataGrid {
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
