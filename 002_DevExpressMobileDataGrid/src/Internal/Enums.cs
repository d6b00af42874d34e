/*
 * Holds internal enums for dialog form style and grid element kinds; Unknown is GridElementType's
 * default value.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	public enum DialogFormStyle { FullScreen, Popup }
    
    public enum GridElementType {
        Unknown,
        Header,
        Filter,
        Row,
        GroupRow,
        TotalSummary,
        SaveCancelButtonsPanel
    }
}
