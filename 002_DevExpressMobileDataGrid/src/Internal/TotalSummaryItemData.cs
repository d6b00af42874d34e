using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Holds a column summary and its display format. It listens for SummaryValue changes until
	/// UnsubscribeEvents is called.
	/// </summary>
	public class TotalSummaryItemData : NotificationObject {
		/// <summary>
		/// Starts as a single space rather than empty, so the label is not blank before a value is
		/// computed.
		/// </summary>
		private string summaryText = " ";
		public string SummaryText { get { return summaryText; } }
		private GridColumnSummary Summary { get; set; }
		private string DisplayFormat { set { displayFormat = value; } }
		private string displayFormat;
		public TotalSummaryItemData(GridColumnSummary summary, string displayFormat) {
			Summary = summary;
			DisplayFormat = displayFormat;
			// Subscribing keeps this object reachable from the summary, so UnsubscribeEvents must
			// be called when it is discarded.
			Summary.PropertyChanged += OnSummaryPropertyChanged;
			CalculateSummary();
		}
		internal void UnsubscribeEvents() {
			Summary.PropertyChanged -= OnSummaryPropertyChanged;
		}
		void OnSummaryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if(e.PropertyName == "SummaryValue")
				CalculateSummary();
		}
		void CalculateSummary() {
		}
	}
}
