/*
 * Visitor over the column types, with one Visit overload per type. Adding a column type means
 * adding an overload that every implementation must provide.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IGridColumnVisitor {
        void Visit(SwitchColumn column);
        void Visit(TextColumn column);
        void Visit(NumberColumn column);
        void Visit(TemplateColumn column);
        void Visit(DateColumn column);
        void Visit(PickerColumn column);
        void Visit(ImageColumn column);
        void Visit(TemplateColumnEx column);
    }
}
