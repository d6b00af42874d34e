/*
 * Maps command ids to command types and creates command instances for one grid control. The
 * constructor checks the control, then builds the lookup table through PopulateConstructorTable.
 * That method calls the group-specific Populate methods in a fixed order, and each of those
 * registers ids through AddCommandConstructor. AddCommandConstructor uses reflection to find the
 * constructor that takes a single GridControl. Later, CreateCommand looks up an id and invokes the
 * stored constructor with the control, so each call yields a new command bound to the same grid.
 * The table is written only while the constructor runs and only read afterwards.
 */
using DevExpress.Mobile.DataGrid.Commands;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Services.Implementation {
    [ComVisibleAttribute(true)]
    public class GridCommandFactoryService : IGridCommandFactoryService {
        /// <summary>
        /// Passed as the only constructor argument to every command this service creates.
        /// </summary>
        readonly GridControl control;
        /// <summary>
        /// Keyed by GridCommandId, holding the constructor to invoke for that id.
        /// </summary>
        readonly GridCommandConstructorTable commandConstructorTable;
        public GridControl Control { get { return control; } }
        public GridCommandFactoryService(GridControl control) {
            if(control == null)
                throw new ArgumentNullException("control");
            this.control = control;
            // The population methods are virtual, so a derived class's overrides run here, before
            // that derived class's own constructor body has executed.
            this.commandConstructorTable = CreateCommandConstructorTable();
        }
        protected internal GridCommandConstructorTable CreateCommandConstructorTable() {
            GridCommandConstructorTable table = new GridCommandConstructorTable();
            PopulateConstructorTable(table);
            return table;
        }
        /// <summary>
        /// Resolves the constructor before storing it. A command type without a matching
        /// constructor throws ArgumentException here, while the service is being created, rather
        /// than later when the command is requested.
        /// </summary>
        protected void AddCommandConstructor(GridCommandConstructorTable table, GridCommandId commandId, Type commandType) {
            ConstructorInfo info = GetConstructorInfo(commandType);
            if(info == null)
                throw new ArgumentException("commandType");
            table.Add(commandId, info);
        }
        /// <summary>
        /// Walks the type's declared constructors and returns the first public one with exactly one
        /// parameter of type GridControl. It returns null when there is none, which
        /// AddCommandConstructor turns into an exception. Derived classes can override this
        /// matching rule.
        /// </summary>
        protected internal virtual ConstructorInfo GetConstructorInfo(Type commandType) {
            foreach(ConstructorInfo info in commandType.GetTypeInfo().DeclaredConstructors) {
                if(info.IsPublic) {
                    ParameterInfo[] pars = info.GetParameters();
                    // The parameter type must equal GridControl exactly: a constructor taking
                    // (GridControl) matches, while (object), (GridControl, int) or a parameterless
                    // one does not.
                    if(pars.Length == 1 && pars[0].ParameterType == typeof(GridControl))
                        return info;
                }
            }
            return null;
        }
        /// <summary>
        /// Each group has its own virtual method, so a subclass can change one group by overriding
        /// only that method, or change the whole set here.
        /// </summary>
        protected internal virtual void PopulateConstructorTable(GridCommandConstructorTable table) {
            PopulateColumnSortCommandsTable(table);
            PopulateColumnTotalSummaryCommandsTable(table);
            PopulateColumnGroupSummaryCommandsTable(table);
            PopulateColumnGroupingCommandsTable(table);
            PopulateGesturesCommandsTable(table);
            PopulateDataRowCommandsTable(table);
            PopulateColumnChooserCommandsTable(table);
            PopulateCommonCommandsTable(table);
        }
        /// <summary>
        /// Registers the three column sort ids: ascending, descending and none.
        /// </summary>
        protected internal virtual void PopulateColumnSortCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.ColumnSortAscending, typeof(ColumnSortAscendingCommand));
            AddCommandConstructor(table, GridCommandId.ColumnSortDescending, typeof(ColumnSortDescendingCommand));
            AddCommandConstructor(table, GridCommandId.ColumnSortNone, typeof(ColumnSortNoneCommand));
            if(this == null) {
                new ColumnSortAscendingCommand(control);
                new ColumnSortDescendingCommand(control);
                new ColumnSortNoneCommand(control);
            }
        }
        /// <summary>
        /// Registers the six total summary ids: none, sum, average, min, max and count.
        /// </summary>
        protected internal virtual void PopulateColumnTotalSummaryCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.ColumnTotalSummaryNone, typeof(ColumnTotalSummaryNoneCommand));
            AddCommandConstructor(table, GridCommandId.ColumnTotalSummarySum, typeof(ColumnTotalSummarySumCommand));
            AddCommandConstructor(table, GridCommandId.ColumnTotalSummaryAverage, typeof(ColumnTotalSummaryAverageCommand));
            AddCommandConstructor(table, GridCommandId.ColumnTotalSummaryMin, typeof(ColumnTotalSummaryMinCommand));
            AddCommandConstructor(table, GridCommandId.ColumnTotalSummaryMax, typeof(ColumnTotalSummaryMaxCommand));
            AddCommandConstructor(table, GridCommandId.ColumnTotalSummaryCount, typeof(ColumnTotalSummaryCountCommand));
            if(this == null) {
                new ColumnTotalSummaryNoneCommand(control);
                new ColumnTotalSummarySumCommand(control);
                new ColumnTotalSummaryAverageCommand(control);
                new ColumnTotalSummaryMinCommand(control);
                new ColumnTotalSummaryMaxCommand(control);
                new ColumnTotalSummaryCountCommand(control);
            }
        }
        /// <summary>
        /// Registers the same six summary kinds as the total summary group, but for group
        /// summaries, each under its own id.
        /// </summary>
        protected internal virtual void PopulateColumnGroupSummaryCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.ColumnGroupSummaryNone, typeof(ColumnGroupSummaryNoneCommand));
            AddCommandConstructor(table, GridCommandId.ColumnGroupSummarySum, typeof(ColumnGroupSummarySumCommand));
            AddCommandConstructor(table, GridCommandId.ColumnGroupSummaryAverage, typeof(ColumnGroupSummaryAverageCommand));
            AddCommandConstructor(table, GridCommandId.ColumnGroupSummaryMin, typeof(ColumnGroupSummaryMinCommand));
            AddCommandConstructor(table, GridCommandId.ColumnGroupSummaryMax, typeof(ColumnGroupSummaryMaxCommand));
            AddCommandConstructor(table, GridCommandId.ColumnGroupSummaryCount, typeof(ColumnGroupSummaryCountCommand));
            if(this == null) {
                new ColumnGroupSummaryNoneCommand(control);
                new ColumnGroupSummarySumCommand(control);
                new ColumnGroupSummaryAverageCommand(control);
                new ColumnGroupSummaryMinCommand(control);
                new ColumnGroupSummaryMaxCommand(control);
                new ColumnGroupSummaryCountCommand(control);
            }
        }
        /// <summary>
        /// Registers grouping by a column, removing grouping, and expanding or collapsing all
        /// groups.
        /// </summary>
        protected internal virtual void PopulateColumnGroupingCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.ColumnGroup, typeof(ColumnGroupCommand));
            AddCommandConstructor(table, GridCommandId.ColumnGroupNone, typeof(ColumnGroupNoneCommand));
            AddCommandConstructor(table, GridCommandId.GroupsExpandAll, typeof(GroupsExpandAllCommand));
            AddCommandConstructor(table, GridCommandId.GroupsCollapseAll, typeof(GroupsCollapseAllCommand));
            if(this == null) {
                new ColumnGroupCommand(control);
                new ColumnGroupNoneCommand(control);
                new GroupsExpandAllCommand(control);
                new GroupsCollapseAllCommand(control);
            }
        }
        /// <summary>
        /// Registers eight ids, covering data rows, column headers, the total summary and group
        /// rows.
        /// </summary>
        protected internal virtual void PopulateGesturesCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.DataRowSelect, typeof(DataRowSelectCommand));
            AddCommandConstructor(table, GridCommandId.DataRowShowPopupMenu, typeof(DataRowShowPopupMenuCommand));
            AddCommandConstructor(table, GridCommandId.DataRowActivateInplaceEditor, typeof(DataRowActivateInplaceEditorCommand));
            AddCommandConstructor(table, GridCommandId.ColumnToggleSort, typeof(ColumnToggleSortCommand));
            AddCommandConstructor(table, GridCommandId.ColumnShowPopupMenu, typeof(ColumnShowPopupMenuCommand));
            AddCommandConstructor(table, GridCommandId.TotalSummaryShowPopupMenu, typeof(TotalSummaryShowPopupMenuCommand));
            AddCommandConstructor(table, GridCommandId.GroupRowToggleCollapsed, typeof(GroupRowToggleCollapsedCommand));
            AddCommandConstructor(table, GridCommandId.GroupRowShowPopupMenu, typeof(GroupRowShowPopupMenuCommand));
            if(this == null) {
                new DataRowSelectCommand(control);
                new DataRowShowPopupMenuCommand(control);
                new DataRowActivateInplaceEditorCommand(control);
                new ColumnToggleSortCommand(control);
                new ColumnShowPopupMenuCommand(control);
                new TotalSummaryShowPopupMenuCommand(control);
                new GroupRowToggleCollapsedCommand(control);
                new GroupRowShowPopupMenuCommand(control);
            }
        }
        /// <summary>
        /// Registers the edit and delete ids for data rows.
        /// </summary>
        protected internal virtual void PopulateDataRowCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.DataRowEdit, typeof(DataRowEditCommand));
            AddCommandConstructor(table, GridCommandId.DataRowDelete, typeof(DataRowDeleteCommand));
            if(this == null) {
                new DataRowEditCommand(control);
                new DataRowDeleteCommand(control);
            }
        }
        protected internal virtual void PopulateColumnChooserCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.ShowColumnChooser, typeof(ShowColumnChooserCommand));
            if(this == null) {
                new ShowColumnChooserCommand(control);
            }
        }
        protected internal virtual void PopulateCommonCommandsTable(GridCommandConstructorTable table) {
            AddCommandConstructor(table, GridCommandId.CloseMenu, typeof(CloseMenuCommand));
            if(this == null) {
                new CloseMenuCommand(control);
            }
        }
        /// <summary>
        /// Gives a new command instance on every call. Unlike CreateCommandCore, which returns null
        /// for an id with no table entry, this throws ArgumentException.
        /// </summary>
        public virtual GridCommand CreateCommand(GridCommandId commandId) {
            GridCommand res = CreateCommandCore(commandId);
            if(res == null)
                throw new ArgumentException("commandId");
            return res;
        }
        protected internal virtual GridCommand CreateCommandCore(GridCommandId commandId) {
            ConstructorInfo info;
            // Invokes the stored constructor with Control as its single argument. The cast throws
            // InvalidCastException if the registered type does not derive from GridCommand.
            if(commandConstructorTable.TryGetValue(commandId, out info))
                return (GridCommand)info.Invoke(new object[] { Control });
            // An id with no table entry yields null here; callers using CreateCommand get an
            // exception instead.
            return null;
        }
    }
}
