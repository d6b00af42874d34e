/*
 * Opens the group-row popup menu after a gesture on a group row. ExecuteCore finds the header
 * column above the tap by hit-testing the headers at the tap's X and stores it in
 * Control.CommandColumn. It then passes two context rectangles to ShowGroupRowPopupMenu: the group
 * cell in adorner coordinates and a full-height strip under that header. CommandColumn is set
 * before the menu is built because the menu-building code reads it to choose which summary items
 * to offer.
 */
using System;

using DevExpress.Utils.Commands;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid.Internal;
using System.Reflection;
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class GroupRowShowPopupMenuCommand : GridGestureCommand {
        public GroupRowShowPopupMenuCommand(GridControl control)
            : base(control) {
        }
        
        protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
            GridHitInfo hitInfo = state.Value;
            View cellView = hitInfo.CellInfo.CellView;
            IHitTestAccess headers = Control.Headers;
            // Projects the top of the group cell view into the adorner's space and keeps only Y.
            // ProjectToView gives Point.Zero when the adorner is null, and returns the point
            // unchanged when the two views have different roots.
            double y = hitInfo.CellInfo.CellView.ProjectToView(new Point(0, hitInfo.CellInfo.CellView.Y), Control.Adorner).Y;
            // The probe point is the tap's X at the headers' top Y, so the hit test lands on
            // whichever header column is above the tapped position.
            Point virtualPt = new Point(hitInfo.Location.X, Control.Headers.Bounds.Y);

            GridHitInfo headerInfo = headers.HitTest(virtualPt);
            // With no header under that X there is no column to tie the menu to, so no menu opens.
            if(headerInfo == null)
                return;
            
            Rectangle groupCellBounds = new Rectangle(hitInfo.CellInfo.RealCellPosition.X, y, hitInfo.CellInfo.RealCellPosition.Width, hitInfo.CellInfo.RealCellPosition.Height);
            Control.CommandColumn = headerInfo.CellInfo.Column;
            // The header strip runs from 0 to the control's full height. For example, a header at
            // X=120 with width 80 in a grid 600 high gives (120, 0, 80, 600).
            Rectangle headerCellBounds = new Rectangle(headerInfo.CellInfo.RealCellPosition.X, 0, headerInfo.CellInfo.RealCellPosition.Width, Control.Height);
            ShowGroupRowPopupMenu(hitInfo, new Rectangle[] { groupCellBounds, headerCellBounds });
        }

        /// <summary>
        /// Builds the menu from an empty one on every call and returns true unconditionally.
        /// </summary>
        private bool ShowGroupRowPopupMenu(GridHitInfo hitInfo, params Rectangle[] contextBounds) {
            var menu = Control.GetEmptyPopupMenu();
            if(Control.CommandColumn != null) {
                Type type = Control.CommandColumn.GetPreferredDataType();
                // Sum and Average are offered only for numeric types, and enums are excluded
                // explicitly.
                if(GridColumn.NumbersComparer.IsNumberType(type) && !type.GetTypeInfo().IsEnum) {
                    Control.AddCheckItem(menu, GridCommandId.ColumnGroupSummarySum);
                    Control.AddCheckItem(menu, GridCommandId.ColumnGroupSummaryAverage);
                }
                // Min and Max need ordering, so they appear for any IComparable type, such as
                // string or DateTime as well as numbers.
                if(typeof(IComparable).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo())) {
                    Control.AddCheckItem(menu, GridCommandId.ColumnGroupSummaryMin);
                    Control.AddCheckItem(menu, GridCommandId.ColumnGroupSummaryMax);
                }
            }
            // Count, None, ungroup and expand/collapse-all are added whether or not a command
            // column is set.
            Control.AddCheckItem(menu, GridCommandId.ColumnGroupSummaryCount);
            Control.AddCheckItem(menu, GridCommandId.ColumnGroupSummaryNone);
            Control.AddButtonItem(menu, GridCommandId.ColumnGroupNone);
            Control.AddButtonItem(menu, GridCommandId.GroupsExpandAll);
            Control.AddButtonItem(menu, GridCommandId.GroupsCollapseAll);
            Control.ShowPopupMenu(hitInfo, GridPopupMenuType.GroupRow, contextBounds);
            return true;
        }

		/// <summary>
		/// Enablement follows Control.IsGroupRowMenuEnabled; the command is always visible and
		/// never checked.
		/// </summary>
		protected override void UpdateUIStateCore(ICommandUIState state) {
			state.Enabled = Control.IsGroupRowMenuEnabled;
            state.Visible = true;
			state.Checked = false;
		}
	}
}
