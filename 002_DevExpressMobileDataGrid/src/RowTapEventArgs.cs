/*
 * Row tap event data that also stores the tapped field name through a protected set-only property.
 */
namespace DevExpress.Mobile.DataGrid {
    public class RowTapEventArgs : RowEventArgs {
        string fieldName;
        protected string FieldName {
            set { fieldName = value; }
        }
        public RowTapEventArgs(int rowHandle, string fieldName) : base(rowHandle) {
            FieldName = fieldName;
        }
    }
}
