using System.ComponentModel;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class TotalSummaryView : BaseCellView {
		private TotalSummaryItemData ItemData { get; set; }
		private LabelControl InternalLabel { get; set; }
		public TotalSummaryView(LabelControl contentLabel) {
			InternalLabel = contentLabel;
			Content = InternalLabel;
		}
		/// <summary>
		/// Each rebinding subscribes to the new item data. Handlers from previous contexts are not
		/// removed here.
		/// </summary>
		protected override void OnBindingContextChanged() {
			base.OnBindingContextChanged();
			ItemData = BindingContext as TotalSummaryItemData;
			if(ItemData != null) {
				ItemData.PropertyChanged += OnItemDataPropertyChanged;
				InternalLabel.LabelText = ItemData.SummaryText;
			}
		}
		void OnItemDataPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// The label update is queued on the dispatcher instead of running inside the
			// property-changed callback. The update is skipped if the view was rebound before the queued work runs.
			TotalSummaryItemData data = ItemData;
			ActionDispatcher.BackgroudDispatcher.Equeue(delegate() {
				if(e.PropertyName == "SummaryText" && data != null && data == ItemData) {
					InternalLabel.LabelText = data.SummaryText;
				}
			});
		}
		public override void UnsubscribeEvents() {
			TotalSummaryItemData data = BindingContext as TotalSummaryItemData;
			if(data != null) {
				data.UnsubscribeEvents();
			}
		}
	}
}
