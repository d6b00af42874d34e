using System;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// Specifies how the grid generates columns based on the item source.
	/// </summary>
	public enum AutoGenerateColumnsMode {
		Auto,
		Add,
		Replace,
		None
	}

	/// <summary>
	/// Contains values specifying how grid column data should be positioned within a cell.
	/// </summary>
	public enum ColumnContentAlignment {
		/// <summary>
		/// Start is the zero value, so an uninitialized alignment is Start.
		/// </summary>
		Start,
		/// <summary>
		/// The content is centered in the available space.
		/// </summary>
		Center,
		End
	}

	public enum EditingRowAction {
		Apply,
		Cancel
	}

	/// <summary>
	/// This enumeration represents the fixed style for a fixed column.
	/// </summary>
	public enum FixedStyle {
		/// <summary>
		/// The column is not fixed.
		/// </summary>
		None,
		/// <summary>
		/// The column is fixed to the left.
		/// </summary>
		Left,
		/// <summary>
		/// The column is fixed to the right.
		/// </summary>
		Right
	}

	/// <summary>
	/// Reasons reported through IGridDataController.DataChanged.
	/// </summary>
	public enum GridDataControllerDataChangedType {
		DataSourceChanged,
		FilterChanged,
		SortingChanged,
		GroupingChanged,
		DataSourceRowInserted,
		DataSourceRowChanged,
		DataSourceRowDeleted
	}

	/// <summary>
	/// The group row and total summary commands pass GroupRow and TotalSummary.
	/// </summary>
	public enum GridPopupMenuType {
		Header,
		DataRow,
		GroupRow,
		TotalSummary
	}

	public enum GridSortMode {
		Single,
		Multiple,
	}

	public enum RowEditMode {
		Inplace,
		Popup,
		GridArea,
		ScreenArea
	}

	/// <summary>
	/// Contains values specifying the types of summaries available in grid columns.
	/// </summary>
	public enum SummaryType {
		/// <summary>
		/// A summary is not calculated.
		/// </summary>
		None,
        /// <summary>
        /// A sum of values in a column.
        /// </summary>
        Sum,
        /// <summary>
        /// A minimum value in a column.
        /// </summary>
        Min,
        /// <summary>
        /// A maximum value in a column.
        /// </summary>
        Max,
        /// <summary>
        /// A count of values in a column.
        /// </summary>
        Count,
        /// <summary>
        /// An average value in a column.
        /// </summary>
        Average,
        /// <summary>
        /// A custom summary.
        /// </summary>
        Custom

    }
}
namespace DevExpress.Data {
    public enum UnboundColumnType {
		/// <summary>
		/// Bound is the zero value and therefore the default.
		/// </summary>
		Bound,
		Integer,
		Decimal,
		DateTime,
		String,
		Boolean,
		Object
	}
    public enum ColumnSortOrder {
        /// <summary>
        /// None is the zero value, so an uninitialized ColumnSortOrder is None.
        /// </summary>
        None,
        Ascending,
        Descending
    }
    public enum ColumnSortMode {
        Value,
        DisplayText
    }
    public enum ColumnFilterMode {
        Value,
        DisplayText
    }
    public enum ColumnGroupInterval {
        /// <summary>
        /// Default is the zero value and therefore the default interval.
        /// </summary>
        Default,
        Value,
        Date,
        DateMonth,
        DateQuarter,
        DateYear,
        DateRange,
        Alphabetical,
        DisplayText
    }    
    public enum AutoFilterCondition {
        /// <summary>
        /// Default comes last here, so an uninitialized AutoFilterCondition is Like, not Default.
        /// </summary>
        Like,
        Equals,
        Contains,
        Default
    }
}
