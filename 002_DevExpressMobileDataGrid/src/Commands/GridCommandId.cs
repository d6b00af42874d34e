/*
 * Identifies grid commands by an integer wrapped in a struct, with one predefined static instance
 * per command. Equality and hashing use only that integer, so any two ids built from the same
 * number are equal, and ToString prints the number. When the type is initialized, a
 * case-insensitive name-to-id map is built by reflection over the predefined instances.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Mobile.DataGrid.Commands {
    [ComVisible(false)]
    [Serializable]
    public struct GridCommandId : IEquatable<GridCommandId> {
        /// <summary>
        /// The default struct value holds 0 here, so it equals ColumnSortAscending rather than
        /// None.
        /// </summary>
        readonly int m_value;
        /// <summary>
        /// None uses -1, so it stays distinct from ColumnSortAscending and every other command.
        /// </summary>
        public static readonly GridCommandId None = new GridCommandId(-1);
        public static readonly GridCommandId ColumnSortAscending = new GridCommandId(0);
        public static readonly GridCommandId ColumnSortDescending = new GridCommandId(1);
        public static readonly GridCommandId ColumnSortNone = new GridCommandId(2);
        public static readonly GridCommandId ColumnTotalSummaryNone = new GridCommandId(3);
        public static readonly GridCommandId ColumnTotalSummarySum = new GridCommandId(4);
        public static readonly GridCommandId ColumnTotalSummaryAverage = new GridCommandId(5);
        public static readonly GridCommandId ColumnTotalSummaryMin = new GridCommandId(6);
        public static readonly GridCommandId ColumnTotalSummaryMax = new GridCommandId(7);
        public static readonly GridCommandId ColumnTotalSummaryCount = new GridCommandId(8);
        public static readonly GridCommandId ColumnGroup = new GridCommandId(9);
        public static readonly GridCommandId ColumnGroupNone = new GridCommandId(10);
        public static readonly GridCommandId ColumnGroupSummaryNone = new GridCommandId(11);
        public static readonly GridCommandId ColumnGroupSummarySum = new GridCommandId(12);
        public static readonly GridCommandId ColumnGroupSummaryAverage = new GridCommandId(13);
        public static readonly GridCommandId ColumnGroupSummaryMin = new GridCommandId(14);
        public static readonly GridCommandId ColumnGroupSummaryMax = new GridCommandId(15);
        public static readonly GridCommandId ColumnGroupSummaryCount = new GridCommandId(16);
        public static readonly GridCommandId DataRowSelect = new GridCommandId(17);
        public static readonly GridCommandId DataRowShowPopupMenu = new GridCommandId(18);
        public static readonly GridCommandId DataRowActivateInplaceEditor = new GridCommandId(19);
        public static readonly GridCommandId ColumnToggleSort = new GridCommandId(20);
        public static readonly GridCommandId ColumnShowPopupMenu = new GridCommandId(21);
        public static readonly GridCommandId TotalSummaryShowPopupMenu = new GridCommandId(22);
        public static readonly GridCommandId GroupRowToggleCollapsed = new GridCommandId(23);
        public static readonly GridCommandId GroupRowShowPopupMenu = new GridCommandId(24);
        public static readonly GridCommandId DataRowEdit = new GridCommandId(25);
        public static readonly GridCommandId DataRowDelete = new GridCommandId(26);
        public static readonly GridCommandId GroupsExpandAll = new GridCommandId(27);
        public static readonly GridCommandId GroupsCollapseAll = new GridCommandId(28);
        public static readonly GridCommandId ShowColumnChooser = new GridCommandId(29);
        public static readonly GridCommandId CloseMenu = new GridCommandId(30);
        /// <summary>
        /// This field must stay below every predefined id. Static initializers run in textual
        /// order, so if it were moved above them it would read default values, all equal to
        /// ColumnSortAscending's 0.
        /// </summary>
        static readonly Dictionary<String, GridCommandId> commandMap = CreateCommandMap();
        /// <summary>
        /// Any int is accepted; nothing checks that it matches a predefined command.
        /// </summary>
        public GridCommandId(int value) {
            m_value = value;
        }
        /// <summary>
        /// A boxed value of another type, or null, yields false.
        /// </summary>
        public override bool Equals(object obj) {
            return obj is GridCommandId && m_value == ((GridCommandId)obj).m_value;
        }
        public override int GetHashCode() {
            return m_value.GetHashCode();
        }
        /// <summary>
        /// Prints only the number; for example, ColumnGroup gives "9", not the field name.
        /// </summary>
        public override string ToString() {
            return m_value.ToString();
        }
        public bool Equals(GridCommandId other) {
            return m_value == other.m_value;
        }

        /// <summary>
        /// Collects the declared fields whose type is GridCommandId, 32 entries from None through
        /// CloseMenu, skipping the int and dictionary fields. The comparer makes lookups ignore
        /// case, so "columngroup" finds ColumnGroup.
        /// </summary>
        static Dictionary<string, GridCommandId> CreateCommandMap() {
            var map = new Dictionary<string, GridCommandId>(StringComparer.OrdinalIgnoreCase);
            foreach(FieldInfo info in typeof(GridCommandId).GetTypeInfo().DeclaredFields) {
                if(info.FieldType == typeof(GridCommandId)) {
                    // Add throws on a repeated key, so two fields whose names differ only in case
                    // would make type initialization fail.
                    map.Add(info.Name, (GridCommandId)info.GetValue(null));
                }
            }
            return map;
        }
    }
}
