/*
 * Produces the editing control for a grid column, using the same visitor pattern and shared static
 * instance as ColumnCellFactory. Create hands read-only columns to ColumnCellFactory, so they get
 * display cells. Other columns get a check, text, number, picker, date, image or template editor.
 * ResetCellSettings passes an existing cell in. Most visits first drop that cell if its exact type
 * is not the editor the column needs, then reuse or create the editor and point it at the column.
 * Inputs and results live in the shared instance, so calls must not overlap.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using Xamarin.Forms;
    public class ColumnEditorFactory : IGridColumnVisitor {
        static readonly ColumnEditorFactory factory = new ColumnEditorFactory();
        public static IBaseEdit Create(GridColumn column) {
            return Create(column, false);
        }
        public static IBaseEdit Create(GridColumn column, bool useFormEditorsFont) {
            // Read-only columns return the display cell from ColumnCellFactory and never touch
            // this factory's state.
            if (column.ActualIsReadOnly)
                return ColumnCellFactory.Create(column, useFormEditorsFont);
            factory.Result = null;
            factory.UseFormEditorsFont = useFormEditorsFont;
            column.Visit(factory);
            return factory.Result;
        }
        public static void ResetCellSettings(IBaseEdit cell, GridColumn column) {
            ResetCellSettings(cell, column, false);
        }
        public static void ResetCellSettings(IBaseEdit cell, GridColumn column, bool useFormEditorsFont) {
            // Unlike Create, this path does not consult ActualIsReadOnly, so a read-only column
            // still goes through this factory's editor visits.
            factory.cell = cell;
            factory.UseFormEditorsFont = useFormEditorsFont;
            column.Visit(factory);
            // Clearing both fields keeps a cell passed to a reset from being reused by a later
            // Create.
            factory.cell = null;
            factory.Result = null;
        }
        IBaseEdit Result { get; set; }
        bool UseFormEditorsFont { get; set; }
        IBaseEdit cell;
        void IGridColumnVisitor.Visit(SwitchColumn column) {
            // A new CheckBaseEdit keeps its constructor default of IsReadOnly false, and a reused
            // one keeps whatever value it already had, since this visit never sets it.
            CheckCellTypeHelper.CheckCellType(ref cell, typeof(CheckBaseEdit));
            var editCell = cell == null ? new CheckBaseEdit() : cell as CheckBaseEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            Result = editCell;
        }
        void IGridColumnVisitor.Visit(TextColumn column) {
            // Example: resetting a LabelBaseEdit display cell for a TextColumn fails the
            // exact-type check, so cell becomes null and a new TextBaseEdit is built.
            CheckCellTypeHelper.CheckCellType(ref cell, typeof(TextBaseEdit));
            var editCell = cell == null ? new TextBaseEdit() : cell as TextBaseEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            Result = editCell;
        }
        void IGridColumnVisitor.Visit(NumberColumn column) {
            CheckCellTypeHelper.CheckCellType(ref cell, typeof(NumberBaseEdit));
            var editCell = cell == null ? new NumberBaseEdit() : cell as NumberBaseEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            Result = editCell;
        }
        void IGridColumnVisitor.Visit(PickerColumn column) {
            CheckCellTypeHelper.CheckCellType(ref cell, typeof(PickerBaseEdit));
            var editCell = cell == null ? new PickerBaseEdit() : cell as PickerBaseEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            Result = editCell;
        }
        void IGridColumnVisitor.Visit(TemplateColumn column) {
            CheckCellTypeHelper.CheckCellType(ref cell, typeof(EditableTemplateBaseEdit));
            var editCell = cell == null ? new EditableTemplateBaseEdit() : cell as EditableTemplateBaseEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            Result = editCell;
        }
        void IGridColumnVisitor.Visit(DateColumn column) {
            CheckCellTypeHelper.CheckCellType(ref cell, typeof(DateBaseEdit));
            var editCell = cell == null ? new DateBaseEdit() : cell as DateBaseEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            Result = editCell;
        }
        void IGridColumnVisitor.Visit(ImageColumn column) {
            CheckCellTypeHelper.CheckCellType(ref cell, typeof(ImageBaseEdit));
            var editCell = cell == null ? new ImageBaseEdit() : cell as ImageBaseEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            // Uses the same aspect-fit scaling as display image cells.
            editCell.Aspect = Aspect.AspectFit;
            Result = editCell;
        }
        void IGridColumnVisitor.Visit(TemplateColumnEx column) {
            // Unlike the other visits, this one uses the passed cell without CheckCellType, and it
            // passes true where ColumnCellFactory passes false.
            var editCell = cell == null ? new TemplateBaseExEdit(true) : cell as TemplateBaseExEdit;
            ((IBaseEdit)editCell).UseFormEditorsFont = factory.UseFormEditorsFont;
            editCell.Column = column;
            Result = editCell;
        }
    }
}
