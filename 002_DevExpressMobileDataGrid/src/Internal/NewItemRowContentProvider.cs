/*
 * Supplies the cells of the grid's new-item row in two states. While inactive it gives one caption
 * cell with a localized prompt; that cell spans the visible row width, is unfixed and ignores
 * horizontal scrolling. After ActivateRow it gives one editor per visible column, bound two-way to
 * ValuesContainer or given cell data read from it. ActivateRow and CloseRow switch the state and
 * invalidate content so the registered delegate rebuilds the row. ValuesContainer must be set
 * before activation, because editor binding and cell data both read it.
 */
using System;
using DevExpress.Mobile.DataGrid.Localization;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class NewItemRowContentProvider : BaseContentProvider {
		/// <summary>
		/// This handle marks the new-item row in cell indexes, cell data and hit results.
		/// </summary>
		internal const int NewItemRowHandle = -2147483647;
		bool isActive;
		LabelControl tapToAddNewRowLabel;
		public EditValuesContainer ValuesContainer { get; set; }
		internal bool IsActive { get { return isActive; } }
		/// <summary>
		/// There is exactly one row and no groups, so row queries concern row 0.
		/// </summary>
		protected override int RowCount { get { return 1; } }
		protected override int GroupCount { get { return 0; } }
		public NewItemRowContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData)
			: base(dataController, rowHeight, horizontalScrollingData) {
		}
		public void ActivateRow() {
			isActive = true;
			// Invalidating makes the delegate rebuild its cells for the new state.
			DelegateInvalidateContent(true, false);
		}
		public void CloseRow() {
			isActive = false;
			DelegateInvalidateContent(true, false);
		}
		protected override int GetCellsCount() {
			// While inactive the only cell is the caption.
			return isActive ? base.GetCellsCount() : 1;
		}
		public override void SetRowHeight(double rowHeight) {
			base.SetRowHeight(rowHeight);
			// On Windows Phone a zero height hides the caption label; the delegate then rearranges
			// the cells for the new height.
			UpdateTapToAddNewRowLabelVisibility();
			if(ProviderDelegate != null)
				ProviderDelegate.ContentArranged();
		}
		protected override double GetHorizontalOffset() {
			return isActive ? base.GetHorizontalOffset() : 0.0;
		}
		protected override BaseCellView CreateView(int cellHandle) {
			if(isActive)
				return CreateEditor(cellHandle);
			if(cellHandle == 0)
				return CreateRowCaptionControl();
			// Inactive with a handle above 0 yields no view.
			return null;
		}
		protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) {
			var view = cellView as CellView;
			// Only CellView instances have editor settings to reset; anything else keeps its
			// state.
			if(view == null)
				return;
			GridColumn column = VisibleColumns[cellHandle];
			ColumnEditorFactory.ResetCellSettings(view.Editor, column);
			SetCellSettingsCore(view, cellHandle, column);
		}
		BaseCellView CreateEditor(int cellHandle) {
			GridColumn column = VisibleColumns[cellHandle];
			EditCellView newCellView = new EditCellView();
			newCellView.Editor = ColumnEditorFactory.Create(column);
			SetCellSettingsCore(newCellView, cellHandle, column);
			return newCellView;
		}
		void SetCellSettingsCore(CellView cellView, int cellHandle, GridColumn column) {
			IBindableEditValue bindableEditor = cellView.Editor as IBindableEditValue;
			if(bindableEditor != null)
				bindableEditor.CreateEditValueBinding(EditValuesContainer.GetBindingPath(column.FieldName), ValuesContainer);
			else
				cellView.BindingContext = GetCellData(NewItemRowHandle, cellHandle, null);
			cellView.BackgroundColor = CurrentTheme.NewItemRowCustomizer.BackgroundColor;
			cellView.HorizontalOptions = VisibleColumns[cellHandle].GetControlContentAlignment(true);
			cellView.VerticalOptions = LayoutOptions.FillAndExpand;
			cellView.Padding = CurrentTheme.CellCustomizer.Padding;
		}
		BaseCellView CreateRowCaptionControl() {
			var rowCaptionCellView = new SimplyCellView();
			rowCaptionCellView.BackgroundColor = CurrentTheme.NewItemRowCustomizer.BackgroundColor;
			rowCaptionCellView.VerticalOptions = LayoutOptions.FillAndExpand;
			rowCaptionCellView.HorizontalOptions = LayoutOptions.FillAndExpand;
			tapToAddNewRowLabel = new LabelControl();
			tapToAddNewRowLabel.LabelText = GridLocalizer.GetString(GridStringId.NewItemRowCaption);
			CurrentTheme.NewItemRowCustomizer.Font.ApplyToLabel(tapToAddNewRowLabel);
			tapToAddNewRowLabel.VerticalOptions = LayoutOptions.Center;
			tapToAddNewRowLabel.HorizontalOptions = LayoutOptions.Center;
			UpdateTapToAddNewRowLabelVisibility();
			rowCaptionCellView.Content = tapToAddNewRowLabel;
			return rowCaptionCellView;
		}
		protected override CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
			// Inactive yields null. Active builds new data on every call, ignoring rowHandle and
			// reuseCellData; it is keyed by the new-item handle, the column's field name and -1,
			// and its value is read from ValuesContainer's row.
			return isActive ? new CellData() {
				Index = new CellIndex(NewItemRowHandle, VisibleColumns[cellHandle].FieldName, -1),
				Value = ValuesContainer.RowData.GetFieldValue(VisibleColumns[cellHandle].FieldName)
			} : null;
		}
		protected override double GetCellWidth(int cellHandle) {
			// The caption spans the whole visible row width rather than one column.
			return isActive ? base.GetCellWidth(cellHandle) : HorizontalScrollingData.VisibleRowWidth;
		}
		protected override FixedStyle GetFixedStyle(int cellHandle) {
			return isActive ? base.GetFixedStyle(cellHandle) : FixedStyle.None;
		}
		protected void UpdateTapToAddNewRowLabelVisibility() {
			// Only on Windows Phone, and only once the caption label exists, does the label's
			// visibility follow whether the row height is nonzero.
			if(Device.OS == TargetPlatform.WinPhone && tapToAddNewRowLabel != null) {
				tapToAddNewRowLabel.IsVisible = GetRowHeight(0) != 0;
			}
		}
	}
}
