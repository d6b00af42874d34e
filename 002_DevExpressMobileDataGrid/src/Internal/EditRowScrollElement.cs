/*
 * Exposes the edit-row overlay as a scroll element whose size is the parent rows layout's content
 * size, so it covers the same scrollable area as the rows.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class EditRowScrollElement : ScrollElement {
		public override View View {
			get { return editRow; }
		}
		readonly EditRowLayout editRow;
		readonly IRowsLayout parentView;
		public override Size Bounds {
			get { return parentView.ContentSize; }
		}
		public EditRowScrollElement(EditRowLayout editRow, LayoutAlignment alignment, IRowsLayout parentView)
			: base(alignment) { 
			this.editRow = editRow;
			this.parentView = parentView;
		}
	}
}
