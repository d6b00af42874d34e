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
		bool isValid;
		CancellationTokenSource cancellation;
		IGridDataController controller;
		int rowHandleFrom;
		int rowHandleTo;
		InnerGroupInfo groupInfo;
		bool isGroupSummary;

		#region ICancellableReader
		/// <summary>
		/// Does nothing until a cancellation source exists.
		/// </summary>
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

		/// <summary>
		/// Raises SummaryValue only when the flag actually flips, so repeated assignments stay
		/// silent.
		/// </summary>
		bool IsValid {
			set {
				if(isValid == value) return;
				isValid = value;
				OnPropertyChanged("SummaryValue");
			}
		}
		internal bool IsGroupSummary { set { isGroupSummary = value; } }
		public GridColumnSummary(string column) {
			this.FieldName = column;
			// Row bounds start at -1 until internal callers assign them.
			RowHandleFrom = -1;
			RowHandleTo = -1;
		}
		public GridColumnSummary() : this(string.Empty) {
		}
		static void OnFieldNameChanged(BindableObject obj, string oldValue, string newValue) {
			((GridColumnSummary)obj).OnChanged();
		}
		/// <summary>
		/// Changing the format leaves the computed value in place; only field name, type and null
		/// handling trigger a reset.
		/// </summary>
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
		/// Cancels any pending computation, marks the value stale and always raises SummaryValue,
		/// even when it was already stale.
		/// </summary>
		public void Reset() {
			if(cancellation != null)
				cancellation.Cancel();
			isValid = false;
			OnPropertyChanged("SummaryValue");
		}
		/// <summary>
		/// Registers the bindable properties before any instance sets them. Defaults are an empty
		/// field name, a null format, nulls counted and SummaryType.None.
		/// </summary>
		static GridColumnSummary() {
			FieldNameProperty = BindingUtils.CreateProperty<GridColumnSummary, string>(p => p.FieldName, string.Empty, OnFieldNameChanged);
			DisplayFormatProperty = BindingUtils.CreateProperty<GridColumnSummary, string>(p => p.DisplayFormat, null, OnDisplayFormatChanged);
			IgnoreNullValuesProperty = BindingUtils.CreateProperty<GridColumnSummary, bool>(p => p.IgnoreNullValues, false, OnIgnoreNullValuesChanged);
			TypeProperty = BindingUtils.CreateProperty<GridColumnSummary, SummaryType>(p => p.Type, SummaryType.None, OnTypeChanged);
		}
		object ICloneable.Clone() {
			return Clone();
		}
		/// <summary>
		/// Copies only the four settings. Controller, row bounds, group info and pending work stay
		/// behind, and the copy starts stale.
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
