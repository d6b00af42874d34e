/*
 * Builds the editor from the column's EditTemplate, or from its DisplayTemplate when none is set;
 * content that is not a View yields null.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class EditableTemplateBaseEdit : TemplateBaseEdit {
		protected override View CreateEditor() {
			if (Column.EditTemplate != null)
				return Column.EditTemplate.CreateContent() as View;
			return Column.DisplayTemplate.CreateContent() as View;
		}
	}
}
