/*
 * Exposes an IsThemeChanged flag and a RefreshTheme call.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IAndroidThemeChanger {
        bool IsThemeChanged { get; }
        void RefreshTheme();
    }
}
