/*
 * Base for grid themes. A subclass names itself through GetThemeName and fills the customizer
 * properties, each of which describes how one part of the grid looks or is laid out. Static
 * helpers build the shared default padding and fonts that the theme customizers use, and the
 * default font is smaller on phones. ThemeManager creates the active instance and exposes it.
 */
using DevExpress.Mobile.Core;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public abstract class ThemeBase {
        /// <summary>
        /// These are public writable fields, not properties, and subclasses set them in their
        /// constructors.
        /// </summary>
        public Color BackColor;
        public Color FontColor;
        protected abstract string GetThemeName();

        /// <summary>
        /// Computed on every read by calling the subclass's GetThemeName.
        /// </summary>
        public string Name { get { return GetThemeName(); } }
        public ICellCustomizer CellCustomizer { get; set; }
        public IEditorCustomizer EditorCustomizer { get; set; }
        public IHeaderCustomizer HeaderCustomizer { get; set; }
        public ITotalSummaryCustomizer TotalSummaryCustomizer { get; set; }
        public IGroupCustomizer GroupCustomizer { get; set; }

        IFilterPanelCustomizer filterPanelCustomizer;
        public IFilterPanelCustomizer FilterPanelCustomizer { set { filterPanelCustomizer = value; } }

        public IGridControlCustomizer GridControlCustomizer { get; set; }

        IAutoFilterPanelCustomizer autoFilterPanelCustomizer;
        public IAutoFilterPanelCustomizer AutoFilterPanelCustomizer { set { autoFilterPanelCustomizer = value; } }

        public INewItemRowCustomizer NewItemRowCustomizer { get; set; }
        public IIOSRefreshCustomizer IOSRefreshCustomizer { get; set; }
        public IAndroidRefreshCustomizer AndroidRefreshCustomizer { get; set; }
        public IWinPhoneRefreshCustomizer WinPhoneRefreshCustomizer { get; set; }
        public ILoadMoreViewCustomizer LoadMoreViewCustomizer { get; set; }
        public IColumnChooserCustomizer ColumnChooserCustomizer { get; set; }
        public IDialogFormCustomizer DialogFormCustomizer { get; set; }
        public ISaveCancelButtonsPanelCustomizer SaveCancelButtonsPanelCustomizer { get; set; }

        /// <summary>
        /// OnIdiom converts implicitly to the value for the current idiom, and here both Phone and
        /// Tablet are zero on every side.
        /// </summary>
        public static Thickness CreateDefaultPadding() {
            return new OnIdiom<Thickness> {
                Phone = new Thickness(0, 0, 0, 0),
                Tablet = new Thickness(0, 0, 0, 0)
            };
        }
        /// <summary>
        /// Default fonts are bold unless the caller passes other attributes.
        /// </summary>
        public static ThemeFontAttributes CreateDefaultFont(Color color) {
            return CreateDefaultFont(color, FontAttributes.Bold);
        }
        /// <summary>
        /// This font is large and not bold, unlike the grid's default font.
        /// </summary>
        public static ThemeFontAttributes CreateDefaultFontForFormEditors(Color color) {
            return new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Large), FontAttributes.None, color);
        }
        public static ThemeFontAttributes CreateDefaultFont(Color color, FontAttributes attributes) {
            double size;
            // Phones use the mean of the Medium and Small named sizes, and other idioms use
            // Medium. Example: if Medium were 16 and Small were 12, a phone would get 14.
            if (Device.Idiom == TargetIdiom.Phone) {
                size = (ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Medium) + ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Small)) / 2;
            } else
                size = ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Medium);
            return new ThemeFontAttributes("HelveticaNeue", size, attributes, color);
        }
    }
}
