/*
 * Cell view for the editing row that takes touch input and can move focus to its editor on
 * request.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class EditCellView : CellView {
		public EditCellView() {
			BatchBegin();
			InputTransparent = false;
			BatchCommit();
		}
		public void TakeInput() {
			if(Editor != null) {
				Editor.IsFocused = true;
			}
		}
	}
}
