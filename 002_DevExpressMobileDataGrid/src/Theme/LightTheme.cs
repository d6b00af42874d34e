/*
 * Assembles the light theme by filling every ThemeBase customizer slot with its Light
 * implementation and copying the shared background and font colors from LightColors.
 */
namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightTheme : ThemeBase {
        /// <summary>
        /// ThemeBase.Name returns this value, and it matches the "Light" case that ThemeManager
        /// uses to create this theme.
        /// </summary>
        protected override string GetThemeName() {
            return "Light";
        }
        /// <summary>
        /// Each customizer reads LightColors in its own constructor, so a change to LightColors
        /// reaches only the LightTheme instances built after it.
        /// </summary>
        public LightTheme() {
            BackColor = LightColors.BackgroundColor;
            FontColor = LightColors.FontColor;
            CellCustomizer = new LightCellCustomizer();
            HeaderCustomizer = new LightHeaderCustomizer();
            TotalSummaryCustomizer = new LightTotalSummaryCustomizer();
            GroupCustomizer = new LightGroupCustomizer();
            EditorCustomizer = new LightEditorCustomizer();
            FilterPanelCustomizer = new LightFilterPanelCustomizer();
            GridControlCustomizer = new LightGridControlCustomizer();
            AutoFilterPanelCustomizer = new LightAutoFilterPanelCustomizer();
            NewItemRowCustomizer = new LightNewItemRowCustomizer();
            IOSRefreshCustomizer = new LightIOSRefreshCustomizer();
            AndroidRefreshCustomizer = new LightAndroidRefreshCustomizer();
            WinPhoneRefreshCustomizer = new LightWinPhoneRefreshCustomizer();
            LoadMoreViewCustomizer = new LightLoadMoreViewCustomizer();
            ColumnChooserCustomizer = new LightColumnChooserCustomizer();
            DialogFormCustomizer = new LightDialogFormCustomizer();
            SaveCancelButtonsPanelCustomizer = new LightSaveCancelButtonsPanelCustomizer();
        }
    }
}
