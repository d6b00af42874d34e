/*
 * Grid column for string values: comparisons use the String type and visitors get the TextColumn
 * overload.
 */
namespace DevExpress.Mobile.DataGrid {
    public class TextColumn : GridColumn {
        protected override System.Type GetComparerPropertyType() {
            return typeof(System.String);
        }
        protected internal override void Visit(DevExpress.Mobile.DataGrid.Internal.IGridColumnVisitor visitor) {
            visitor.Visit(this);
        }
    }
}
