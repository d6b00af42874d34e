/*
 * Opens the total-summary popup menu for the tapped summary cell. Summary items depend on the data
 * type of Control.CommandColumn, which this command reads but never sets, so that column must
 * already be assigned before it runs. The menu is anchored to a full-height strip under the tapped
 * cell.
 */
using System;

using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Utils.Commands;
using System.Reflection;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Commands {
	public class TotalSummaryShowPopupMenuCommand : GridGestureCommand {
        public TotalSummaryShowPopupMenuCommand(GridControl gridControl)
            : base(gridControl) {
        }

		protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
			ShowTotalSummaryPopupMenu(state.Value);
		}

		bool ShowTotalSummaryPopupMenu(GridHitInfo hitInfo) {
			var menu = Control.GetEmptyPopupMenu();
			if(Control.CommandColumn != null) {
				Type type = Control.CommandColumn.GetPreferredDataType();
                // Numeric columns that are not enums get Sum and Average.
                if(GridColumn.NumbersComparer.IsNumberType(type) && !type.GetTypeInfo().IsEnum) {
					Control.AddCheckItem(menu, GridCommandId.ColumnTotalSummarySum);
					Control.AddCheckItem(menu, GridCommandId.ColumnTotalSummaryAverage);
				}
                // IComparable types get Min and Max. Count and None follow for every column,
                // including when CommandColumn is null.
                if(typeof(IComparable).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo())) {
					Control.AddCheckItem(menu, GridCommandId.ColumnTotalSummaryMin);
					Control.AddCheckItem(menu, GridCommandId.ColumnTotalSummaryMax);
				}
			}
			Control.AddCheckItem(menu, GridCommandId.ColumnTotalSummaryCount);
			Control.AddCheckItem(menu, GridCommandId.ColumnTotalSummaryNone);

            Control.ShowPopupMenu(hitInfo, GridPopupMenuType.TotalSummary, CalculateContextBounds(hitInfo));
			return true;
		}

        /// <summary>
        /// For example, a cell at X=40 with width 100 in a grid 800 high yields (40, 0, 100, 800);
        /// the cell's own Y and height are ignored.
        /// </summary>
        Rectangle CalculateContextBounds(GridHitInfo hitInfo) {
            return new Rectangle(hitInfo.CellInfo.RealCellPosition.X, 0, hitInfo.CellInfo.RealCellPosition.Width, Control.Height);
        }

        /// <summary>
        /// Enablement follows Control.IsTotalSummaryMenuEnabled; the command is always visible and
        /// never checked.
        /// </summary>
        protected override void UpdateUIStateCore(ICommandUIState state) {
			state.Enabled = Control.IsTotalSummaryMenuEnabled;
            state.Visible = true;
            state.Checked = false;
		}
	}
}
