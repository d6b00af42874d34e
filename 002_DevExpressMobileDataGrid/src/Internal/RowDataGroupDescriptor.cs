/*
 * Groups and orders rows by a column value transformed according to the selected group interval,
 * such as by date, month, quarter, year, date range, first letter or display text. Two
 * TransformedRowData wrappers matching the interval are created up front and rebuilt whenever
 * GroupInterval changes. GetGroupValue and Compare load rows into these wrappers and let them
 * compute the value, under a lock on this instance because the wrappers are shared state. Equality
 * and hashing extend the base with the interval and display format.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowDataGroupDescriptor : GroupDescriptor<IRowData> {
        /// <summary>
        /// Reusable wrappers whose RowData is swapped on each call; firstRowData serves
        /// GetGroupValue and is also the left operand of Compare.
        /// </summary>
        TransformedRowData firstRowData, secondRowData;
        ColumnGroupInterval groupInterval;

        public DevExpress.Data.ColumnGroupInterval GroupInterval {
            get { return groupInterval; }
            set {
                // Assigning the same interval does not rebuild the wrappers.
                if(groupInterval == value)
                    return;
                groupInterval = value;
                UpdateRowDatas();
            }
        }
        /// <summary>
        /// Passed to DisplayTextRowData when the wrappers are created; this setter does not rebuild
        /// them.
        /// </summary>
        public string DisplayFormat { get; set; }
        public RowDataGroupDescriptor() {
            UpdateRowDatas();
        }
        public override bool Equals(object obj) {
            if(!base.Equals(obj))
                return false;
            RowDataGroupDescriptor other = obj as RowDataGroupDescriptor;
            if(other == null)
                return false;
            return GroupInterval == other.GroupInterval && DisplayFormat == other.DisplayFormat;
        }
        public override int GetHashCode() {
            // Null and empty formats both contribute 0 to the XOR.
            return base.GetHashCode() ^ GroupInterval.GetHashCode() ^ (!string.IsNullOrEmpty(DisplayFormat) ? DisplayFormat.GetHashCode() : 0);
        }
        protected override IComparer<IRowData> CreateComparer() {
            IComparer<IRowData> comparer = base.CreateComparer();
            GridColumn.IColumnComparer gridColumnComparer = AscendingComparer as GridColumn.IColumnComparer;
            if (gridColumnComparer != null) {
                // Generic comparison is switched on only for intervals outside CanChangeDataType,
                // such as Value or DateYear.
                gridColumnComparer.UseGenericMethods = !CanChangeDataType();
            }
            return comparer;
        }
        void UpdateRowDatas() {
            firstRowData = CreateRowData();
            secondRowData = CreateRowData();
        }
        /// <summary>
        /// Default, Alphabetical, DisplayText and DateRange count as intervals that can change the
        /// data type; CreateComparer turns generic comparison off for them.
        /// </summary>
        public bool CanChangeDataType() {
            return GroupInterval == ColumnGroupInterval.Default ||
                GroupInterval == ColumnGroupInterval.Alphabetical ||
                GroupInterval == ColumnGroupInterval.DisplayText ||
                GroupInterval == ColumnGroupInterval.DateRange;
        }
        TransformedRowData CreateRowData() {
            switch(GroupInterval) {
                case ColumnGroupInterval.Default:
                case ColumnGroupInterval.Value:
                    return new ValueRowData();
                case ColumnGroupInterval.Date:
                    return new DateRowData();
                case ColumnGroupInterval.DateMonth:
                    return new DateMonthRowData();
                case ColumnGroupInterval.DateQuarter:
                    return new DateQuarterRowData();
                case ColumnGroupInterval.DateYear:
                    return new DateYearRowData();
                case ColumnGroupInterval.DateRange:
                    return new DateRangeRowData();
                case ColumnGroupInterval.Alphabetical:
                    return new AlphabeticalRowData();
                case ColumnGroupInterval.DisplayText:
                    return new DisplayTextRowData(DisplayFormat);
            }
            // Any interval not handled above falls back to plain value grouping, as Default does.
            return new ValueRowData();
        }
        public override object GetGroupValue(IRowData rowData) {
            // In display-text sort mode a non-null value from FieldValueVisitor is returned as is;
            // a null falls through to the interval transform.
            if(SortMode == ColumnSortMode.DisplayText && FieldValueVisitor != null) {
                object value = FieldValueVisitor.GetFieldValue(rowData);
                if(value != null)
                    return value;
            }
            // The lock guards the shared wrapper, since a concurrent call would overwrite its
            // RowData mid-computation.
            lock (this) {
                firstRowData.RowData = rowData;
                return firstRowData.GetGroupValue(firstRowData.GetFieldValue(FieldName));
            }
        }
        public override int Compare(IRowData firstValue, IRowData secondValue) {
            // Comparing needs the comparer provided by the base; without one the call throws.
            if(Comparer == null)
                throw new InvalidOperationException();
            lock (this) {
                firstRowData.RowData = firstValue;
                secondRowData.RowData = secondValue;
                return Comparer.Compare(firstRowData, secondRowData);
            }
        }
    }
}
