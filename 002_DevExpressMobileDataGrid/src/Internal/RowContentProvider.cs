/*
 * Supplies the cell views and cell data for ordinary data rows of the grid. CreateView builds a
 * CellView whose editor comes from ColumnCellFactory for the visible column at the cell handle.
 * RestoreCellSettings resets a reused view's editor for the column now at that handle. Both then
 * apply the same alignment, fill and theme padding. GetCellData fetches the row through the data
 * controller, passing back the last fetched row object, and fills a new or reused CellData with
 * index, value, source object and selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowContentProvider : BaseContentProvider {
        /// <summary>
        /// Row object last returned by DataController.GetRow; it is passed back into the next
        /// GetRow call and cleared by ResetCachedRow.
        /// </summary>
        IRowData cachedRowData;
        public RowContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData) 
            : base(dataController, rowHeight, horizontalScrollingData) {}
        protected override BaseCellView CreateView(int cellHandle) {
            CellView cellView = new CellView();
            cellView.Editor = ColumnCellFactory.Create(VisibleColumns[cellHandle]);
            SetCellSettingsCore(cellView, cellHandle);
            return cellView;
        }
        protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) {
            ColumnCellFactory.ResetCellSettings(((CellView)cellView).Editor, VisibleColumns[cellHandle]);
            SetCellSettingsCore(cellView, cellHandle);
        }
        /// <summary>
        /// Shared by CreateView and RestoreCellSettings so fresh and recycled views end up with the
        /// same alignment, fill and padding.
        /// </summary>
        protected void SetCellSettingsCore(BaseCellView cellView, int cellHandle) {
            cellView.HorizontalOptions = VisibleColumns[cellHandle].GetControlContentAlignment(true);
            cellView.VerticalOptions = LayoutOptions.FillAndExpand;
            cellView.Padding = CurrentTheme.CellCustomizer.Padding;
        }
        protected override CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
            // A handle past the last visible column yields no data: with three visible columns,
            // handle 3 returns null.
            if (cellHandle >= VisibleColumns.Count) {
                return null;
            }
            cachedRowData = DataController.GetRow(rowHandle, cachedRowData);
            if (cachedRowData != null) {
                GridColumn column = VisibleColumns[cellHandle];
                // Fills the caller's CellData when one is given, so recycled cells need no new
                // object.
                CellData cellData = reuseCellData == null ? new CellData() : reuseCellData;
                string fieldName = column.FieldName;
                // A column with a non-negative FieldID carries that id in the index; Value is read
                // from the row on both branches.
                if (column.FieldID >= 0) {
                    cellData.Index = new CellIndex(rowHandle, column.FieldName, column.FieldID);
                    cellData.Value = cachedRowData.GetFieldValue(fieldName);
                }
                else {
                    cellData.Index = new CellIndex(rowHandle, column.FieldName, -1);
                    cellData.Value = cachedRowData.GetFieldValue(fieldName);
                }
                cellData.Source = cachedRowData.DataObject;
                // A row counts as selected only when a data source exists and the controller's
                // SelectedRow (a handle in the sorted or grouped view) equals this row handle.
                cellData.IsSelected = DataController.DataSource != null && DataController.SelectedRow == rowHandle;
                return cellData;
            }
            // Null when the controller returns no row for the handle.
            return null;
        }
        protected override int RowCount {
            get { return DataController.RowCount; }
        }
        protected override int GroupCount {
            get { return DataController.GroupCount; }
        }
        public override void SetRowHeight(double rowHeight) {
            // The delegate is notified only after the base has stored the new height, and only if
            // a delegate is attached.
            base.SetRowHeight(rowHeight);
            if (ProviderDelegate != null)
                ProviderDelegate.ContentArranged();
        }
        public void ResetCachedRow() {
            cachedRowData = null;
        }
        public override void SetVisibleColumns(IReadOnlyList<GridColumn> columns) {
            // Conditional formatting state is reset before the base applies the new column list.
            ResetConditionalFormatting();
            base.SetVisibleColumns(columns);
        }

        /// <summary>
        /// Each TemplateColumn gets its own key from its hash code, while all other columns share
        /// one key per column type.
        /// </summary>
        protected override object GetCellIdentifier(int cellHandle) {
            GridColumn column = VisibleColumns[cellHandle];
            TemplateColumn userColumn = column as TemplateColumn;
            if (userColumn != null )
                return userColumn.GetHashCode();
            return column.GetType();
        }
    }
}
