using DevExpress.Mobile.DataGrid.Localization;
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Commands {
    using System.Collections.Generic;

    public class ColumnGroupSummaryNoneCommand : ColumnGroupSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroupSummaryNone; } }
        protected override SummaryType SummaryType { get { return SummaryType.None; } }
        public ColumnGroupSummaryNoneCommand(GridControl control) : base(control) { }
        /// <summary>
        /// Removes the summary passed in when it is this column's, so other columns' entries stay.
        /// </summary>
        protected override void RemoveSummary(GridColumnSummary summary) { if(summary.FieldName == Column.FieldName) Summaries.Remove(summary); }
    }
}
