/*
 * Reads a field's raw and formatted values from a row, and reports the field type and the
 * effective sort mode.
 */
using System;
using DevExpress.Data;

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IFieldValueVisitor {
        Type FieldValueType { get; }
        ColumnSortMode ActualSortMode { get; }
        object GetFieldValue(IRowData rowData);
        object GetFormattedFieldValue(IRowData rowData);
    }
}
