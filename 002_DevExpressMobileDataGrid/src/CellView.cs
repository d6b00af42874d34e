using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// A data cell: its content is the editor's view and its BindingContext the cell's CellData.
	/// </summary>
	public class CellView : BaseCellView {
		IBaseEdit editor;
		public IBaseEdit Editor {
			get { return editor; }
			set {
				editor = value;
				Content = editor == null ? null : editor.Editor;
			}
		}
		public CellView() {
			InputTransparent = true;
		}
		public override void UnsubscribeEvents() {
		}
	}
}
