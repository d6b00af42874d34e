/*
 * Adapts a lazily created CheckEdit to the grid's IBaseEdit editor contract for switch columns.
 * The grid reads and writes the value through EditValue, or binds it two-way through
 * CreateEditValueBinding. Focus requests are forwarded to the inner view, and its Focused and
 * Unfocused events come back out as IsFocusedChanged. IsReadOnly, IsThreeState and Column are
 * copied into the inner view only when CheckEdit is first read, so they must be set before that.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using System;
    using Xamarin.Forms;
    using DevExpress.Mobile.Core;
	using DevExpress.Mobile.DataGrid.Theme;

    public class CheckBaseEdit : IBaseEdit, IBindableEditValue {
        public event EventHandler IsFocusedChanged;

        GridColumn IBaseEdit.Column {
            get { return Column; }
            // The explicit cast throws InvalidCastException for any column that is not a
            // SwitchColumn; null passes through as null.
            set { Column = (SwitchColumn)value; }
        }
        /// <summary>
        /// Font and background colors are accepted and ignored, since the check box draws only a
        /// theme image.
        /// </summary>
        Color IBaseEdit.FontColor {
            set {
            }
        }
        Color IBaseEdit.BackgroundColor {
            set {
            }
        }
        View IBaseEdit.Editor {
            get {
                return CheckEdit;
            }
        }
        bool IBaseEdit.UseFormEditorsFont { get; set; }
        object IBaseEdit.EditValue {
            get {
                // Returns the boxed bool?, so in three-state mode the value can be null.
                return CheckEdit.IsChecked;
            }
            set {
                // Null is kept only in three-state mode. Otherwise Convert.ToBoolean turns null
                // into false, and a number turns into false for 0 and true for anything else.
                if (CheckEdit.IsThreeState && value == null) {
                    CheckEdit.IsChecked = null;
                }
                else {
                    CheckEdit.IsChecked = Convert.ToBoolean(value);
                }
            }
        }
        bool IBaseEdit.IsFocused {
            get {
                return CheckEdit.IsFocused;
            }
            set {
                if (value)
                    CheckEdit.Focus();
                else
                    CheckEdit.Unfocus();
            }
        }
        #region Constructor & Fields
        private CheckEdit checkEdit;
        #endregion
        #region Constructor
        public CheckBaseEdit() {
            this.IsReadOnly = false;
            this.IsThreeState = false;
            ((IBaseEdit)this).UseFormEditorsFont = false;
        }
        void IBindableEditValue.CreateEditValueBinding(string bindingPath, object bindingContext) {
            // Two-way binding lets taps write IsChecked back to the bound property on the given
            // context.
            CheckEdit.SetBinding(CheckEdit.IsCheckedProperty, new Binding(bindingPath, BindingMode.TwoWay));
            CheckEdit.BindingContext = bindingContext;
        }
        #endregion
        #region Public Properties
        public Internal.CheckEdit CheckEdit {
            get {
                if (checkEdit == null) {
                    checkEdit = new CheckEdit();
                    // Takes the column's alignment when a column is set and centers the image
                    // otherwise, which is why Column must be assigned before the first read.
                    checkEdit.SetImageHorizontalLayout(Column == null ? LayoutOptions.Center : Column.GetControlContentAlignment(false));
                    checkEdit.HorizontalOptions = LayoutOptions.FillAndExpand;
                    checkEdit.VerticalOptions = LayoutOptions.FillAndExpand;
                    checkEdit.IsReadOnly = IsReadOnly;
			        checkEdit.IsThreeState = IsThreeState;
                    // Both focus directions raise the same event, so handlers read IsFocused to
                    // learn the new state.
                    checkEdit.Focused += (sender, e) => { this.RaiseIsFocusedChanged(); };
			        checkEdit.Unfocused += (sender, e) => { this.RaiseIsFocusedChanged(); };
                }
                return checkEdit;
            }
        }
        public bool IsReadOnly { get; set; }
        public bool IsThreeState { get; set; }
        public SwitchColumn Column { get; set; }
        #endregion
        #region Protected Methods
		protected void RaiseIsFocusedChanged() {
			if(IsFocusedChanged != null) {
				IsFocusedChanged(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
