/*
 * Grid column whose cell content comes from a pluggable ITemplateEditor, with comparison based on
 * the bound property's runtime type.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid {
    public class TemplateColumnEx : GridColumn {
        public ITemplateEditor editorCreator;
        protected override System.Type GetComparerPropertyType() {
            // Returns null when there is no accessor or the accessor reports no type.
            if (this.PropertyAccessor == null || this.PropertyAccessor.PropertyType == null) {
                return null;
            }
            return this.PropertyAccessor.PropertyType;
        }
        protected internal override void Visit(DevExpress.Mobile.DataGrid.Internal.IGridColumnVisitor visitor) {
            visitor.Visit(this);
        }
        public View CreateView(bool isEditor) {
            // Without an editorCreator, no view is produced and callers receive null.
            if (editorCreator != null) {
                return editorCreator.CreateView(isEditor);
            }
            return null;
        }
    }
}
