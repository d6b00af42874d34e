/*
 * Cell view that adds nothing to BaseCellView except an UnsubscribeEvents override with an empty
 * body.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Theme;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    public class SimplyCellView : BaseCellView {
        public override void UnsubscribeEvents() {
        }
    }
}
