/*
 * Assembles the dark theme. The constructor sets the base colors from DarkColors and gives
 * ThemeBase a new dark customizer for each grid area, and GetThemeName reports "Dark". Every
 * DarkTheme instance owns its own customizer objects, so editing one theme's customizers leaves
 * another theme's customizers untouched.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public class DarkTheme : ThemeBase {
		public DarkTheme() {
			BackColor = DarkColors.BackgroundColor;
			FontColor = DarkColors.FontColor;
			// The customizers do not read BackColor or FontColor; they take their values from
			// DarkColors directly.
			CellCustomizer = new DarkCellCustomizer();
			HeaderCustomizer = new DarkHeaderCustomizer();
			TotalSummaryCustomizer = new DarkTotalSummaryCustomizer();
			GroupCustomizer = new DarkGroupCustomizer();
			EditorCustomizer = new DarkEditorCustomizer();
			FilterPanelCustomizer = new DarkFilterPanelCustomizer();
			GridControlCustomizer = new DarkGridControlCustomizer();
			AutoFilterPanelCustomizer = new DarkAutoFilterPanelCustomizer();
			NewItemRowCustomizer = new DarkNewItemRowCustomizer();
			IOSRefreshCustomizer = new DarkIOSRefreshCustomizer();
			AndroidRefreshCustomizer = new DarkAndroidRefreshCustomizer();
			WinPhoneRefreshCustomizer = new DarkWinPhoneRefreshCustomizer();
			LoadMoreViewCustomizer = new DarkLoadMoreViewCustomizer();
	        ColumnChooserCustomizer = new DarkColumnChooserCustomizer();
	        DialogFormCustomizer = new DarkDialogFormCustomizer();
	        SaveCancelButtonsPanelCustomizer = new DarkSaveCancelButtonsPanelCustomizer();
        }
		protected override string GetThemeName() { return "Dark"; }
	}
}
