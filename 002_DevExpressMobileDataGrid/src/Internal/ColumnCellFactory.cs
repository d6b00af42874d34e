/*
 * Builds or reconfigures the read-only display cell for a grid column by visiting the column, so
 * each column kind picks its own cell type. Both entry points share one static factory instance.
 * The static methods store their inputs in its properties and call column.Visit, and the matching
 * Visit method writes Result. ResetCellSettings also puts an existing cell in Cell, which the
 * visits reuse instead of creating a new one, and clears Cell and Result afterwards. Because this
 * state is shared, calls must not overlap.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using Xamarin.Forms;
    public class ColumnCellFactory : IGridColumnVisitor {
        static readonly ColumnCellFactory factory = new ColumnCellFactory();
        public static IBaseEdit Create(GridColumn column) {
            return Create(column, false);
        }
        public static IBaseEdit Create(GridColumn column, bool useFormEditorsFont) {
            // Clears Result so that a cell left from an earlier call is never returned. Cell is
            // not set here, so Create relies on ResetCellSettings having cleared it.
            factory.Result = null;
            factory.UseFormEditorsFont = useFormEditorsFont;
            column.Visit(factory);
            return factory.Result;
        }
        public static void ResetCellSettings(IBaseEdit cell, GridColumn column) {
            ResetCellSettings(cell, column, false);
        }
        public static void ResetCellSettings(IBaseEdit cell, GridColumn column, bool useFormEditorsFont) {
            factory.Cell = cell;
            factory.UseFormEditorsFont = useFormEditorsFont;
            column.Visit(factory);
            // Clearing both afterwards keeps the reused cell from leaking into the next Create
            // call.
            factory.Cell = null;
            factory.Result = null;
        }
        IBaseEdit Result { get; set; }
        bool UseFormEditorsFont { get; set; }
        IBaseEdit Cell { get; set; }
        #region IGridColumnVisitor Members
        void IGridColumnVisitor.Visit(SwitchColumn column) {
            // A reset reuses the passed cell, and otherwise a new one is made; every visit below
            // follows the same pattern.
            var cell = Cell == null ? new CheckBaseEdit() : Cell as CheckBaseEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            // Display cells for switch columns are set read-only here, while ColumnEditorFactory
            // leaves CheckBaseEdit's constructor default of false.
            cell.IsReadOnly = true;
            cell.Column = column;
            Result = cell;
        }
        void IGridColumnVisitor.Visit(TextColumn column) {
            var cell = Cell == null ? new LabelBaseEdit() : Cell as LabelBaseEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            cell.Column = column;
            Result = cell;
        }
        void IGridColumnVisitor.Visit(NumberColumn column) {
            var cell = Cell == null ? new LabelBaseEdit() : Cell as LabelBaseEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            cell.Column = column;
            // Number, picker and date cells stay on one line; text cells keep the label's default
            // wrapping.
            cell.LineBreakMode = LineBreakMode.NoWrap;
            Result = cell;
        }
        void IGridColumnVisitor.Visit(PickerColumn column) {
            var cell = Cell == null ? new LookupLabelBaseEdit() : Cell as LookupLabelBaseEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            cell.Column = column;
            cell.LineBreakMode = LineBreakMode.NoWrap;
            Result = cell;
        }
        void IGridColumnVisitor.Visit(TemplateColumn column) {
            var cell = Cell == null ? new TemplateBaseEdit() : Cell as TemplateBaseEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            cell.Column = column;
            Result = cell;
        }
        void IGridColumnVisitor.Visit(DateColumn column) {
            var cell = Cell == null ? new LabelBaseEdit() : Cell as LabelBaseEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            cell.Column = column;
            cell.LineBreakMode = LineBreakMode.NoWrap;
            Result = cell;
        }
        void IGridColumnVisitor.Visit(ImageColumn column) {
            var cell = Cell == null ? new ImageBaseEdit() : Cell as ImageBaseEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            cell.Column = column;
            // Images scale to fit the cell and keep their aspect ratio.
            cell.Aspect = Aspect.AspectFit;
            Result = cell;
        }
        void IGridColumnVisitor.Visit(TemplateColumnEx column) {
            // Passes false to TemplateBaseExEdit, where ColumnEditorFactory passes true.
            var cell = Cell == null ? new TemplateBaseExEdit(false) : Cell as TemplateBaseExEdit;
            ((IBaseEdit)cell).UseFormEditorsFont = factory.UseFormEditorsFont;
            cell.Column = column;
            Result = cell;
        }
        #endregion
    }
}
