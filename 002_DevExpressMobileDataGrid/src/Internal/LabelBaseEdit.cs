/*
 * Shows a grid cell value as read-only text in a lazily created LabelControl.
 * CreateEditValueBinding binds LabelTextProperty two-way to a path on the given context. Each
 * change reaches OnLabelTextChanged, which writes the value to EditValue, where the column's
 * DisplayFormat turns it into the label text. Font and alignment are fixed when the label is first
 * built.
 */
using DevExpress.Mobile.DataGrid.Theme;
using System.Linq.Expressions;

namespace DevExpress.Mobile.DataGrid.Internal {
    using System;
    using DevExpress.Mobile.Core;
    using Xamarin.Forms;
    public class LabelBaseEdit : BindableObject, IBaseEdit, IBindableEditValue {
        private LabelControl editor;
        public static readonly BindableProperty LabelTextProperty;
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
        /// <summary>
        /// The getter returns the formatted label text, not the value that was set.
        /// </summary>
        object IBaseEdit.EditValue {
            get {
                return Editor.LabelText;
            }
            set {
                Editor.LabelText = DisplayTextHelper.Instance.GetDisplayText(Column.DisplayFormat, value);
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
                // Column and UseFormEditorsFont must be set before first access, because the label
                // is built once and reads both only then.
                if(editor == null)
                    editor = CreateEditor();
                return editor;
            }
        }
        public GridColumn Column {
            get;
            set;
        }
        public LineBreakMode LineBreakMode {
            set {
                Editor.LineBreakMode = value;
            }
        }
        public event EventHandler IsFocusedChanged;
        public LabelBaseEdit() {
            ((IBaseEdit)this).UseFormEditorsFont = false;
        }
        static LabelBaseEdit() {
            ParameterExpression valueExp = Expression.Parameter(typeof(LabelBaseEdit), "o");
            // The property is built from the expression o => (o as IBaseEdit).EditValue and
            // reports changes through the static OnLabelTextChanged.
            LabelTextProperty = BindingUtils.CreateProperty((Expression<Func<LabelBaseEdit, object>>)Expression.Lambda(Expression.Property(Expression.TypeAs(valueExp, typeof(IBaseEdit)), typeof(IBaseEdit).GetMethod("get_EditValue")), new ParameterExpression[] { valueExp }), null, new BindableProperty.BindingPropertyChangedDelegate<object>(OnLabelTextChanged));
        }
        private LabelControl CreateEditor() {
            LabelControl editor = new LabelControl();
            // The label starts with ten 'W' characters, which stay until EditValue is set.
            editor.Text = new string('W', 10);
            // The constructor sets UseFormEditorsFont to false, so the cell font applies unless it
            // is switched on before the label exists.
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
        private static void OnLabelTextChanged(BindableObject obj, object oldValue, object newValue) {
            ((LabelBaseEdit)obj).OnLabelTextChanged(oldValue, newValue);
        }
        private void OnLabelTextChanged(object oldValue, object newValue) {
            ((IBaseEdit)this).EditValue = newValue;
        }
        public void CreateEditValueBinding(string bindingPath, object bindingContext) {
            this.BindingContext = bindingContext;
            this.SetBinding(LabelBaseEdit.LabelTextProperty, new Binding(bindingPath, BindingMode.TwoWay, null, null, null, null));
        }
    }
}
