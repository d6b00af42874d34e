using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// The grid's columns. A property change of any column in the collection is passed on through
	/// ColumnPropertyChanged with the column as sender.
	/// </summary>
	public class GridColumnCollection : ObservableCollection<GridColumn> {
		public event PropertyChangedEventHandler ColumnPropertyChanged;
		protected override void InsertItem(int index, GridColumn item) {
			item.PropertyChanged += OnColumnPropertyChanged;
			base.InsertItem(index, item);
		}
		protected override void SetItem(int index, GridColumn item) {
			this[index].PropertyChanged -= OnColumnPropertyChanged;
			item.PropertyChanged += OnColumnPropertyChanged;
			base.SetItem(index, item);
		}
		protected override void RemoveItem(int index) {
			this[index].PropertyChanged -= OnColumnPropertyChanged;
			base.RemoveItem(index);
		}
		protected override void ClearItems() {
			foreach(GridColumn column in this)
				column.PropertyChanged -= OnColumnPropertyChanged;
			base.ClearItems();
		}
		void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(ColumnPropertyChanged != null)
				ColumnPropertyChanged(sender, e);
		}
	}
}
