/*
 * Common surface of cell editors: an edit value, focus state with a change event, write-only
 * colors, the hosted view, a form-font flag and a GridColumn.
 */
using System;

using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IBaseEdit {
        event EventHandler IsFocusedChanged;
        Color FontColor { set; }
        Color BackgroundColor { set; }
        object EditValue { get; set; }
        bool IsFocused { get; set; }
        View Editor { get; }
        bool UseFormEditorsFont { get; set; }
        GridColumn Column { get; set; }
    }
}
