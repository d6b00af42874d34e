/*
 * Computes one aggregate (sum, count, average, min, max, or a custom value supplied through an
 * event) over one field of grid rows. It covers either every controller row or a group's row
 * range. The result is computed on the first read of SummaryValue and cached until Reset. Changing
 * FieldName, Type or IgnoreNullValues triggers Reset through the bindable-property callbacks. Each
 * calculation gets its own cancellation source, so Reset or ICancellableReader.Cancel can stop the
 * row loop, and a cancelled result is returned but not cached. The grid supplies the controller,
 * row range, group info and group flag through the internal setters.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Utils.Serializing;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	public class GridColumnSummary : BindableObject, IToDecimalConverter, ICloneable, ICancellableReader {
		public static readonly BindableProperty FieldNameProperty;
		public static readonly BindableProperty DisplayFormatProperty;
		public static readonly BindableProperty IgnoreNullValuesProperty;
		public static readonly BindableProperty TypeProperty;
		/// <summary>
		/// summaryValue is read only while isValid is true; together they form the cache.
		/// </summary>
		bool isValid;
		/// <summary>
		/// Source of the latest calculation; Reset and Cancel signal it to stop the row loop.
		/// </summary>
		CancellationTokenSource cancellation;
		IGridDataController controller;
		int rowHandleFrom;
		int rowHandleTo;
		InnerGroupInfo groupInfo;
		bool isGroupSummary;
		object summaryValue;

		#region ICancellableReader
		void ICancellableReader.Cancel() {
			if(cancellation != null)
				cancellation.Cancel();
		}
		#endregion

		internal IGridDataController Controller { set { controller = value; } }
		internal int RowHandleFrom { set { rowHandleFrom = value; } }
		internal int RowHandleTo { set { rowHandleTo = value; } }
		internal InnerGroupInfo GroupInfo { set { groupInfo = value; } }

		[XtraSerializableProperty]
		public string FieldName {
			get { return (string)GetValue(FieldNameProperty); }
			set { SetValue(FieldNameProperty, value); }
		}

		[XtraSerializableProperty]
		public string DisplayFormat {
			get { return (string)GetValue(DisplayFormatProperty); }
			set { SetValue(DisplayFormatProperty, value); }
		}

		[XtraSerializableProperty]
		public SummaryType Type {
			get { return (SummaryType)GetValue(TypeProperty); }
			set { SetValue(TypeProperty, value); }
		}

		[XtraSerializableProperty]
		public bool IgnoreNullValues {
			get { return (bool)GetValue(IgnoreNullValuesProperty); }
			set { SetValue(IgnoreNullValuesProperty, value); }
		}

		bool IsValid {
			set {
				if(isValid == value) return;
				isValid = value;
				OnPropertyChanged("SummaryValue");
			}
		}
		internal bool IsGroupSummary { set { isGroupSummary = value; } }
		/// <summary>
		/// Computed from the controller's rows when first read after a reset: all rows for a total
		/// summary, RowHandleFrom..RowHandleTo for a group summary. Sum and Average give a
		/// decimal, Count an int, Min and Max the field value; null when there is nothing to
		/// compute.
		/// </summary>
		public object SummaryValue {
			get {
				if(!isValid) {
					// A fresh source per calculation, stored so that Reset or Cancel from another
					// call can stop this loop.
					CancellationTokenSource source = new CancellationTokenSource();
					cancellation = source;
					object value = Calculate(source.Token);
					// A cancelled run may have stopped partway, so its value goes back to this
					// caller uncached and the next read recomputes.
					if(!source.IsCancellationRequested) {
						summaryValue = value;
						isValid = true;
					}
					return value;
				}
				return summaryValue;
			}
		}
		object Calculate(CancellationToken token) {
			if(controller == null || Type == SummaryType.None)
				return null;
			// Custom summaries are not computed here: the grid raises its event and the handler's
			// args.Value is the result, or null when the controller is not a GridDataController.
			if(Type == SummaryType.Custom) {
				GridDataController gridDataController = controller as GridDataController;
				if(gridDataController == null)
					return null;
				var args = new CustomSummaryEventArgs(this, groupInfo);
				gridDataController.RaiseCalculateCustomSummary(args);
				return args.Value;
			}
			// Total summaries span every row; group summaries use the assigned
			// RowHandleFrom..RowHandleTo, both ends inclusive.
			int from = 0, to = controller.RowCount - 1;
			if(isGroupSummary) {
				from = rowHandleFrom;
				to = rowHandleTo;
			}
			int count = 0;
			decimal sum = 0;
			object extremum = null;
			IRowData row = null;
			for(int rowHandle = from; rowHandle <= to && !token.IsCancellationRequested; rowHandle++) {
				row = controller.GetRow(rowHandle, row);
				object value = row == null ? null : row.GetFieldValue(FieldName);
				// Nulls count toward Count and Average unless IgnoreNullValues is set. For 2,
				// null, 4 the Average is 6/3 = 2, or 6/2 = 3 when nulls are ignored.
				if(value == null) {
					if(!IgnoreNullValues && (Type == SummaryType.Count || Type == SummaryType.Average))
						count++;
					continue;
				}
				count++;
				if(Type == SummaryType.Sum || Type == SummaryType.Average)
					sum += ToDecimal(value);
				else if(Type == SummaryType.Min || Type == SummaryType.Max) {
					// The first non-null value seeds the extremum. Later values replace it only
					// when Comparer.Default orders them strictly lower (Min) or higher (Max), so
					// ties keep the earlier value.
					int compare = extremum == null ? 0 : System.Collections.Comparer.Default.Compare(value, extremum);
					if(extremum == null || (Type == SummaryType.Min ? compare < 0 : compare > 0))
						extremum = value;
				}
			}
			switch(Type) {
				case SummaryType.Sum:
					return sum;
				case SummaryType.Count:
					return count;
				case SummaryType.Average:
					// With no counted rows the result is null rather than a division by zero.
					return count == 0 ? null : (object)(sum / count);
				default:
					return extremum;
			}
		}
		/// <summary>
		/// Numbers and numeric text convert as they are (text read in the invariant culture); null,
		/// NaN, infinities and anything else count as 0.
		/// </summary>
		public decimal ToDecimal(object value) {
			string text = value as string;
			if(text != null) {
				decimal result;
				return decimal.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0;
			}
			IConvertible convertible = value as IConvertible;
			if(convertible == null || value is DateTime || value is bool)
				return 0;
			// NaN and infinities would make the decimal conversion throw, so they map to 0.
			if((value is double || value is float) && !double.IsFinite(convertible.ToDouble(null)))
				return 0;
			return convertible.ToDecimal(System.Globalization.CultureInfo.InvariantCulture);
		}
		public GridColumnSummary(string column) {
			this.FieldName = column;
			RowHandleFrom = -1;
			RowHandleTo = -1;
		}
		public GridColumnSummary() : this(string.Empty) {
		}
		static void OnFieldNameChanged(BindableObject obj, string oldValue, string newValue) {
			((GridColumnSummary)obj).OnChanged();
		}
		static void OnDisplayFormatChanged(BindableObject obj, string oldValue, string newValue) {
		}
		static void OnIgnoreNullValuesChanged(BindableObject obj, bool oldValue, bool newValue) {
			((GridColumnSummary)obj).OnChanged();
		}
		static void OnTypeChanged(BindableObject obj, SummaryType oldValue, SummaryType newValue) {
			((GridColumnSummary)obj).OnChanged();
		}
		void OnChanged() {
			Reset();
		}
		/// <summary>
		/// Cancels any running calculation so its partial result is not cached, then marks the
		/// cache stale and notifies bindings, which recompute on their next read of SummaryValue.
		/// </summary>
		public void Reset() {
			if(cancellation != null)
				cancellation.Cancel();
			isValid = false;
			OnPropertyChanged("SummaryValue");
		}
		static GridColumnSummary() {
			// Only FieldName, IgnoreNullValues and Type reset the cached value; the DisplayFormat
			// callback does nothing, since the format does not enter the calculation.
			FieldNameProperty = BindingUtils.CreateProperty<GridColumnSummary, string>(p => p.FieldName, string.Empty, OnFieldNameChanged);
			DisplayFormatProperty = BindingUtils.CreateProperty<GridColumnSummary, string>(p => p.DisplayFormat, null, OnDisplayFormatChanged);
			IgnoreNullValuesProperty = BindingUtils.CreateProperty<GridColumnSummary, bool>(p => p.IgnoreNullValues, false, OnIgnoreNullValuesChanged);
			TypeProperty = BindingUtils.CreateProperty<GridColumnSummary, SummaryType>(p => p.Type, SummaryType.None, OnTypeChanged);
		}
		object ICloneable.Clone() {
			return Clone();
		}
		/// <summary>
		/// The copy takes only the user-set properties; controller, row range, group info and
		/// cached value are not carried over, so it starts uncomputed.
		/// </summary>
		public GridColumnSummary Clone() {
			return new GridColumnSummary(this.FieldName) { 
				Type = this.Type, 
				IgnoreNullValues = this.IgnoreNullValues, 
				IsValid = false, 
				DisplayFormat = DisplayFormat 
			};
		}
	}
}
