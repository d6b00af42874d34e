using System;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// A date editor: Date is null until a date is picked. Each change is raised as "Date".
	/// </summary>
	public class DXDateEditor : View {
		DateTime? date;
		public DateTime? Date {
			get { return date; }
			set { if(date != value) { date = value; OnPropertyChanged(); } }
		}
	}
}
