using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// What one cell shows: its index (row, field, field id), the value, the row's object and
	/// whether the row is selected. A reused CellData raises PropertyChanged for each property
	/// that changes, so a cell view bound to it follows a new row.
	/// </summary>
	public class CellData : NotificationObject {
		CellIndex index;
		object value;
		object source;
		bool isSelected;
		public CellIndex Index {
			get { return index; }
			set { if(!object.Equals(index, value)) { index = value; OnPropertyChanged("Index"); } }
		}
		public object Value {
			get { return value; }
			set { if(!object.Equals(this.value, value)) { this.value = value; OnPropertyChanged("Value"); } }
		}
		public object Source {
			get { return source; }
			set { if(!object.Equals(source, value)) { source = value; OnPropertyChanged("Source"); } }
		}
		public bool IsSelected {
			get { return isSelected; }
			set { if(isSelected != value) { isSelected = value; OnPropertyChanged("IsSelected"); } }
		}
	}
}
