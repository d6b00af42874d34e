/*
 * Builds editor cells for the editing row. Each visible column gets an editor from
 * ColumnEditorFactory. That editor is bound either to the shared ValuesContainer or, when it lacks
 * that binding support, to the cell data of EdititngRowHandle. Both properties must be set before
 * cells are created.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class EditRowContentProvider : RowContentProvider {
		public EditValuesContainer ValuesContainer { get; set; }
		public int EdititngRowHandle { get; set; }
		public EditRowContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData) :
			base(dataController, rowHeight, horizontalScrollingData) {
		}
		protected override BaseCellView CreateView(int cellHandle) {
			var column = VisibleColumns[cellHandle];
			var editCell = new EditCellView{ Editor = ColumnEditorFactory.Create(column) };
			IBindableEditValue bindableEditor = editCell.Editor as IBindableEditValue;
			// Bindable editors read and write ValuesContainer under the column's field path
			// instead of using a BindingContext.
			if(bindableEditor != null)
				bindableEditor.CreateEditValueBinding(EditValuesContainer.GetBindingPath(column.FieldName), ValuesContainer);
			else
				editCell.BindingContext = GetCellData(EdititngRowHandle, cellHandle, null);
			editCell.HorizontalOptions = LayoutOptions.FillAndExpand;
			editCell.VerticalOptions = LayoutOptions.FillAndExpand;
			editCell.Padding = CurrentTheme.CellCustomizer.Padding;
			return editCell;
		}
		protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) {
			// The editor is reset for its column before the common cell settings are applied
			// again.
			ColumnEditorFactory.ResetCellSettings((cellView as CellView).Editor, VisibleColumns[cellHandle]);
			SetCellSettingsCore(cellView, cellHandle);
		}
		/// <summary>
		/// Overridden with no body, so resetting conditional formatting does nothing for the
		/// editing row.
		/// </summary>
		public override void ResetConditionalFormatting() {
		}
	}
}
