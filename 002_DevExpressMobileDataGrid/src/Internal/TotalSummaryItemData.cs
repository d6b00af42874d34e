/*
 * Holds the display text of one total summary and keeps it current. It subscribes to the summary's
 * PropertyChanged, rebuilds the text when SummaryValue changes, and notifies SummaryText. The
 * static GetSummaryText can also be called with another localized format id.
 */
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid.Localization;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class TotalSummaryItemData : NotificationObject {
		/// <summary>
		/// A single space stands for "no value", the same text GetSummaryText returns for a null
		/// SummaryValue. A null first value therefore raises no change.
		/// </summary>
		private string summaryText = " ";
		public string SummaryText { get { return summaryText; } }
		private GridColumnSummary Summary { get; set; }
		private string DisplayFormat { set { displayFormat = value; } }
		private string displayFormat;
		public TotalSummaryItemData(GridColumnSummary summary, string displayFormat) {
			Summary = summary;
			DisplayFormat = displayFormat;
			// While subscribed, the summary's event keeps this object reachable until
			// UnsubscribeEvents runs.
			Summary.PropertyChanged += OnSummaryPropertyChanged;
			// Computed in the constructor so SummaryText is ready before any binding reads it.
			CalculateSummary();
		}
		internal void UnsubscribeEvents() {
			Summary.PropertyChanged -= OnSummaryPropertyChanged;
		}
		void OnSummaryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			// Other property changes, such as Type or DisplayFormat, do not rebuild the text.
			if(e.PropertyName == "SummaryValue")
				CalculateSummary();
		}
		/// <summary>
		/// Reads the summary's value and shows it as "caption=value" through the localized
		/// TotalSummaryDisplayFormat. A summary with its own DisplayFormat is shown through that
		/// format alone; Count ignores the column's format. SummaryText is raised when the text
		/// changes.
		/// </summary>
		void CalculateSummary() {
			string text = GetSummaryText(Summary, displayFormat, GridStringId.TotalSummaryDisplayFormat);
			// Equal text raises no SummaryText notification.
			if(text == summaryText)
				return;
			summaryText = text;
			OnPropertyChanged("SummaryText");
		}
		internal static string GetSummaryText(GridColumnSummary summary, string columnDisplayFormat, GridStringId formatId) {
			object value = summary.SummaryValue;
			// The same single space as the field's initial value.
			if(value == null)
				return " ";
			if(!string.IsNullOrEmpty(summary.DisplayFormat))
				return DisplayTextHelper.Instance.GetDisplayText(summary.DisplayFormat, value);
			string valueText = DisplayTextHelper.Instance.GetDisplayText(summary.Type == SummaryType.Count ? null : columnDisplayFormat, value);
			// The localized format receives the localized type caption as placeholder 0 and the
			// value text as placeholder 1.
			return string.Format(GridLocalizer.GetString(formatId), GridLocalizer.GetString(GetCaptionId(summary.Type)), valueText);
		}
		static GridStringId GetCaptionId(SummaryType type) {
			switch(type) {
				case SummaryType.Sum:
					return GridStringId.Caption_SummarySum;
				case SummaryType.Min:
					return GridStringId.Caption_SummaryMin;
				case SummaryType.Max:
					return GridStringId.Caption_SummaryMax;
				case SummaryType.Count:
					return GridStringId.Caption_SummaryCount;
				case SummaryType.Average:
					return GridStringId.Caption_SummaryAverage;
				case SummaryType.Custom:
					return GridStringId.Caption_SummaryCustom;
			}
			// Any type not listed falls back to the None caption.
			return GridStringId.Caption_SummaryNone;
		}
	}
}
