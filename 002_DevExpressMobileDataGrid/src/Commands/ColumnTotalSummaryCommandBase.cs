/*
 * Points the inherited summary logic at the grid's TotalSummaries list, so the commands derived
 * from it read and edit that collection directly.
 */
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid.Commands {
    public abstract class ColumnTotalSummaryCommandBase : ColumnSummaryCommandBase {
        protected override IList<GridColumnSummary> Summaries { get { return Control.TotalSummaries; } }
        protected ColumnTotalSummaryCommandBase(GridControl control) : base(control) { }
    }
}
