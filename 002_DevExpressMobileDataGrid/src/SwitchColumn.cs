/*
 * Defines a grid column for Boolean values whose on, off and undefined captions are bindable
 * strings. When a caption is left unset, it falls back to a localized caption. Comparison treats
 * the column's values as bool, and visitors are dispatched to the SwitchColumn overload of Visit.
 */
namespace DevExpress.Mobile.DataGrid {
    public class SwitchColumn : GridColumn {
        /// <summary>
        /// Bindable properties are created in the static constructor with a null default, and null
        /// makes the getters below return the localized caption.
        /// </summary>
        internal static readonly Xamarin.Forms.BindableProperty TextOnProperty;
        internal static readonly Xamarin.Forms.BindableProperty TextOffProperty;
        internal static readonly Xamarin.Forms.BindableProperty TextUndefinedProperty;
        public string TextOn {
            get {
                // A null stored value falls back to the localized On caption, so clearing the
                // property restores the localized text; an empty string is not null and is
                // returned unchanged.
                string value = (string)base.GetValue(SwitchColumn.TextOnProperty);
                if (value == null) {
                    return DevExpress.Mobile.DataGrid.Localization.GridLocalizer.GetString(DevExpress.Mobile.DataGrid.Localization.GridStringId.Caption_On);
                }
                return value;
            }
        }
        public string TextOff {
            get {
                string value = (string)base.GetValue(SwitchColumn.TextOffProperty);
                if (value == null) {
                    return DevExpress.Mobile.DataGrid.Localization.GridLocalizer.GetString(DevExpress.Mobile.DataGrid.Localization.GridStringId.Caption_Off);
                }
                return value;
            }
        }
        public string TextUndefined {
            get {
                string value = (string)base.GetValue(SwitchColumn.TextUndefinedProperty);
                if (value == null) {
                    return DevExpress.Mobile.DataGrid.Localization.GridLocalizer.GetString(DevExpress.Mobile.DataGrid.Localization.GridStringId.Caption_Undefined);
                }
                return value;
            }
        }
        public SwitchColumn() {
            this.ContentAlignment = DevExpress.Mobile.DataGrid.ColumnContentAlignment.Center;
        }
        protected override System.Type GetComparerPropertyType() {
            // The comparer type is bool whatever type the bound property declares.
            return typeof(System.Boolean);
        }
        protected internal override void Visit(DevExpress.Mobile.DataGrid.Internal.IGridColumnVisitor visitor) {
            // Passing this picks the visitor's SwitchColumn overload at compile time (double
            // dispatch).
            visitor.Visit(this);
        }
        static SwitchColumn() {
            // The lambda names the CLR property the bindable property is tied to; the null default
            // drives the localizer fallback in each getter.
            SwitchColumn.TextOnProperty = DevExpress.Mobile.Core.BindingUtils.CreateProperty<SwitchColumn, string>((System.Linq.Expressions.Expression<System.Func<SwitchColumn, string>>)(p => p.TextOn), (string)null);
            SwitchColumn.TextOffProperty = DevExpress.Mobile.Core.BindingUtils.CreateProperty<SwitchColumn, string>((System.Linq.Expressions.Expression<System.Func<SwitchColumn, string>>)(p => p.TextOff), (string)null);
            SwitchColumn.TextUndefinedProperty = DevExpress.Mobile.Core.BindingUtils.CreateProperty<SwitchColumn, string>((System.Linq.Expressions.Expression<System.Func<SwitchColumn, string>>)(p => p.TextUndefined), (string)null);
        }
    }
}
