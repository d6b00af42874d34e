/*
 * Base class that raises PropertyChanged for a named property and does nothing when no handler is
 * attached.
 */
using System.ComponentModel;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class NotificationObject : INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string propertyName) {
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
