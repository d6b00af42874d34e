/*
 * Base for commands that act on the grid's command column. Execution does nothing, and sends no
 * begin or end notifications, unless that column is non-null and is contained in Control.Columns.
 */
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;
using System;
using System.Linq;

namespace DevExpress.Mobile.DataGrid.Commands {
    public abstract class GridColumnCommand : GridCommand {
        public GridColumn Column { get { return Control.CommandColumn; } }
        public bool IsColumnValid { get { return Column != null && Control.Columns.Contains(Column); } }
        protected GridColumnCommand(GridControl control) : base(control) { }
        protected internal abstract void ExecuteCore(ICommandUIState state);
        public override void ForceExecute(ICommandUIState state) {
            CheckExecutedAtUIThread();
            if(!IsColumnValid) return;
            NotifyBeginCommandExecution(state);
            // The finally block sends the end notification even when ExecuteCore throws.
            try {
                ExecuteCore(state);
            } finally {
                NotifyEndCommandExecution(state);
            }
        }
    }
}
