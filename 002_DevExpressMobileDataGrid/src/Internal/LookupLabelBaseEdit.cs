/*
 * Shows a lookup cell's value as text in a lazily created LabelControl, turning the edit value
 * into the picker column's display text. Font and alignment are fixed when the label is first
 * built. There is no binding here, so the text changes only when EditValue is set.
 */
using DevExpress.Data;
using DevExpress.Utils;
using System;
using System.Linq.Expressions;

namespace DevExpress.Mobile.DataGrid.Internal {
	using DevExpress.Mobile.DataGrid.Theme;
    using System;
    using DevExpress.Mobile.Core;
	using Xamarin.Forms;

    public class LookupLabelBaseEdit : IBaseEdit {
        private LabelControl editor;

        GridColumn IBaseEdit.Column {
            get { return Column; }
            // Assigning a GridColumn that is not a PickerColumn throws InvalidCastException.
            set { Column = (PickerColumn)value; }
        }
        Color IBaseEdit.FontColor {
            set {
                Editor.TextColor = value;
            }
        }
        Color IBaseEdit.BackgroundColor {
            set {
                Editor.BackgroundColor = value;
            }
        }
        View IBaseEdit.Editor {
            get {
                return Editor;
            }
        }
        bool IBaseEdit.UseFormEditorsFont {
            get;
            set;
        }
        object IBaseEdit.EditValue {
            get {
                // Returns the display text, not the value that was assigned.
                return Editor.LabelText;
            }
            set {
                Editor.LabelText = this.Column.GetActualDisplayText(value);
            }
        }
        bool IBaseEdit.IsFocused {
            get {
                return Editor.IsFocused;
            }
            set {
                if(value)
                    Editor.Focus();
                else
                    Editor.Unfocus();
            }
        }
        public LabelControl Editor {
            get {
                // Column must be set before first access, because alignment is read from it only
                // when the label is built; UseFormEditorsFont likewise counts only at that first
                // build.
                if(editor == null)
                    editor = CreateEditor();
                return editor;
            }
        }
        public PickerColumn Column {
            get;
            set;
        }
        public LineBreakMode LineBreakMode {
            set {
                Editor.LineBreakMode = value;
            }
        }
        public event EventHandler IsFocusedChanged;
        public LookupLabelBaseEdit() {
            ((IBaseEdit)this).UseFormEditorsFont = false;
        }
        private LabelControl CreateEditor() {
            LabelControl editor = new LabelControl();
            // The label starts with ten 'W' characters, which stay until EditValue is set.
            editor.Text = new string('W', 10);
            if(!((IBaseEdit)this).UseFormEditorsFont)
                ThemeManager.Theme.CellCustomizer.Font.ApplyToLabel(editor);
            else
                ThemeManager.Theme.EditorCustomizer.FormEditorsFont.ApplyToLabel(editor);
            this.SetCellLayoutOptions(Column, editor);
            return editor;
        }
        protected virtual void SetCellLayoutOptions(GridColumn column, Label label) {
            label.XAlign = column.GetTextContentAlignment();
            label.YAlign = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.VerticalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
