/*
 * Supplies SummaryType.None and the matching group-summary menu caption to
 * ColumnGroupSummaryCommandBase, making this the group-summary entry that picks no summary type;
 * the constructor only forwards the control.
 */
using DevExpress.Mobile.DataGrid.Localization;
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Commands {
    using System.Collections.Generic;

    public class ColumnGroupSummaryNoneCommand : ColumnGroupSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroupSummaryNone; } }
        protected override SummaryType SummaryType { get { return SummaryType.None; } }
        public ColumnGroupSummaryNoneCommand(GridControl control) : base(control) { }
    }
}
