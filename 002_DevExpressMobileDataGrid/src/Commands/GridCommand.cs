/*
 * Gives grid commands the active grid localizer and a fallback menu caption, and adds a UI-thread
 * check hook that does nothing at this level.
 */
using System.Text;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public abstract class GridCommand : GridCommandBase<GridStringId> {
        /// <summary>
        /// Runs once, before the type is first used. The looked-up string is discarded, so only the
        /// call's side effects matter.
        /// </summary>
        static GridCommand() {
            GridLocalizer.GetString(GridStringId.GroupNameNull);
        }
        protected GridCommand(GridControl control) : base(control) { }
        protected override XtraLocalizer<GridStringId> Localizer => XtraLocalizer<GridStringId>.Active;
        /// <summary>
        /// Subclasses that do not override the caption show the internal-error message string.
        /// </summary>
        public override GridStringId MenuCaptionStringId { get { return GridStringId.Msg_ErrorInternalError; } }
    }
    public abstract class GridCommandBase<TLocalizedStringId> : ControlCommand<GridControl, GridCommandId, TLocalizedStringId> where TLocalizedStringId : struct {
        protected GridCommandBase(GridControl control) : base(control) { }
        protected internal virtual void CheckExecutedAtUIThread() { }
    }
}
