/*
 * Describes one grid column through bindable properties with defaults and derives values from them
 * for the grid. It merges the grid's sort and group switches with the column's own, picks the data
 * type used to compare its values, and builds sort and group descriptors that order rows by the
 * column's field through a nested comparer. It also maps the column's content alignment to text
 * and layout alignment. The layout calculator writes the fitted width through the explicit
 * ILayoutCalculatorItem member, and SetPropertyAccessor supplies the accessor whose type the
 * descriptors use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.Data;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Utils;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// One column of the grid: the field it shows (by name, or by FieldID for cells that draw
	/// themselves), its caption, width and fixed side, and its sort and group state. Sorting and
	/// grouping read the field through PropertyAccessor, which the sorting manager sets.
	/// </summary>
	public abstract class GridColumn : BindableObject, ILayoutCalculatorItem {
		/// <summary>
		/// Each property registers its default here; for example Width starts at 100, MinWidth at
		/// 20 and SortIndex at -1. FieldID starts at -1, so a column shows field values until a
		/// non-negative id is set.
		/// </summary>
		public static readonly BindableProperty FieldNameProperty = BindingUtils.CreateProperty<GridColumn, string>(p => p.FieldName, null);
		public static readonly BindableProperty FieldIDProperty = BindingUtils.CreateProperty<GridColumn, int>(p => p.FieldID, -1);
		public static readonly BindableProperty CaptionProperty = BindingUtils.CreateProperty<GridColumn, string>(p => p.Caption, null);
		public static readonly BindableProperty DisplayFormatProperty = BindingUtils.CreateProperty<GridColumn, string>(p => p.DisplayFormat, null);
		public static readonly BindableProperty WidthProperty = BindingUtils.CreateProperty<GridColumn, double>(p => p.Width, 100d);
		public static readonly BindableProperty MinWidthProperty = BindingUtils.CreateProperty<GridColumn, double>(p => p.MinWidth, 20d);
		public static readonly BindableProperty FixedStyleProperty = BindingUtils.CreateProperty<GridColumn, FixedStyle>(p => p.FixedStyle, FixedStyle.None);
		public static readonly BindableProperty IsVisibleProperty = BindingUtils.CreateProperty<GridColumn, bool>(p => p.IsVisible, true);
		public static readonly BindableProperty IsReadOnlyProperty = BindingUtils.CreateProperty<GridColumn, bool>(p => p.IsReadOnly, false);
		public static readonly BindableProperty AllowSortProperty = BindingUtils.CreateProperty<GridColumn, DefaultBoolean>(p => p.AllowSort, DefaultBoolean.Default);
		public static readonly BindableProperty AllowGroupProperty = BindingUtils.CreateProperty<GridColumn, DefaultBoolean>(p => p.AllowGroup, DefaultBoolean.Default);
		public static readonly BindableProperty AllowAutoFilterProperty = BindingUtils.CreateProperty<GridColumn, bool>(p => p.AllowAutoFilter, true);
		public static readonly BindableProperty SortOrderProperty = BindingUtils.CreateProperty<GridColumn, ColumnSortOrder>(p => p.SortOrder, ColumnSortOrder.None);
		public static readonly BindableProperty SortIndexProperty = BindingUtils.CreateProperty<GridColumn, int>(p => p.SortIndex, -1);
		public static readonly BindableProperty SortModeProperty = BindingUtils.CreateProperty<GridColumn, ColumnSortMode>(p => p.SortMode, ColumnSortMode.Value);
		public static readonly BindableProperty IsGroupedProperty = BindingUtils.CreateProperty<GridColumn, bool>(p => p.IsGrouped, false);
		public static readonly BindableProperty GroupIntervalProperty = BindingUtils.CreateProperty<GridColumn, ColumnGroupInterval>(p => p.GroupInterval, ColumnGroupInterval.Default);
		public static readonly BindableProperty ContentAlignmentProperty = BindingUtils.CreateProperty<GridColumn, ColumnContentAlignment>(p => p.ContentAlignment, ColumnContentAlignment.Start);
		public static readonly BindableProperty UnboundTypeProperty = BindingUtils.CreateProperty<GridColumn, UnboundColumnType>(p => p.UnboundType, UnboundColumnType.Bound);

		/// <summary>
		/// Null until SetPropertyAccessor is called; while null, GetComparerPropertyType gives null
		/// and GetPreferredDataType falls back to object.
		/// </summary>
		PropertyAccessor propertyAccessor;
		/// <summary>
		/// Zero or negative means no fitted width, so ActualWidth reads Width; only the
		/// ILayoutCalculatorItem setter writes it.
		/// </summary>
		double actualWidth;

		public string FieldName { get { return (string)GetValue(FieldNameProperty); } set { SetValue(FieldNameProperty, value); } }
		/// <summary>
		/// A non-negative id is handed to the cell in CellIndex.FieldID instead of a field value.
		/// </summary>
		public int FieldID { get { return (int)GetValue(FieldIDProperty); } set { SetValue(FieldIDProperty, value); } }
		public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
		/// <summary>
		/// The caption, or the field name when no caption is set.
		/// </summary>
		public string ActualCaption { get { return string.IsNullOrEmpty(Caption) ? (FieldName ?? string.Empty) : Caption; } }
		public string DisplayFormat { get { return (string)GetValue(DisplayFormatProperty); } set { SetValue(DisplayFormatProperty, value); } }
		public double Width { get { return (double)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }
		public double MinWidth { get { return (double)GetValue(MinWidthProperty); } set { SetValue(MinWidthProperty, value); } }
		/// <summary>
		/// The width the layout gave the column; Width until the grid fits columns to its width.
		/// </summary>
		public double ActualWidth { get { return actualWidth > 0 ? actualWidth : Width; } }
		/// <summary>
		/// The setter stores the raw value, so writing 0 makes the column report Width again. With
		/// Width 100: before any write ActualWidth is 100, after a write of 130 it is 130, and
		/// after a write of 0 it is 100.
		/// </summary>
		double ILayoutCalculatorItem.ActualWidth { get { return ActualWidth; } set { actualWidth = value; } }
		public FixedStyle FixedStyle { get { return (FixedStyle)GetValue(FixedStyleProperty); } set { SetValue(FixedStyleProperty, value); } }
		public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }
		public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }
		public bool ActualIsReadOnly { get { return IsReadOnly; } }
		public DefaultBoolean AllowSort { get { return (DefaultBoolean)GetValue(AllowSortProperty); } set { SetValue(AllowSortProperty, value); } }
		public DefaultBoolean AllowGroup { get { return (DefaultBoolean)GetValue(AllowGroupProperty); } set { SetValue(AllowGroupProperty, value); } }
		public bool AllowAutoFilter { get { return (bool)GetValue(AllowAutoFilterProperty); } set { SetValue(AllowAutoFilterProperty, value); } }
		public ColumnSortOrder SortOrder { get { return (ColumnSortOrder)GetValue(SortOrderProperty); } set { SetValue(SortOrderProperty, value); } }
		public int SortIndex { get { return (int)GetValue(SortIndexProperty); } set { SetValue(SortIndexProperty, value); } }
		public ColumnSortMode SortMode { get { return (ColumnSortMode)GetValue(SortModeProperty); } set { SetValue(SortModeProperty, value); } }
		public bool IsGrouped { get { return (bool)GetValue(IsGroupedProperty); } set { SetValue(IsGroupedProperty, value); } }
		public ColumnGroupInterval GroupInterval { get { return (ColumnGroupInterval)GetValue(GroupIntervalProperty); } set { SetValue(GroupIntervalProperty, value); } }
		public ColumnContentAlignment ContentAlignment { get { return (ColumnContentAlignment)GetValue(ContentAlignmentProperty); } set { SetValue(ContentAlignmentProperty, value); } }
		public UnboundColumnType UnboundType { get { return (UnboundColumnType)GetValue(UnboundTypeProperty); } set { SetValue(UnboundTypeProperty, value); } }
		public PropertyAccessor PropertyAccessor { get { return propertyAccessor; } }

		protected internal abstract void Visit(IGridColumnVisitor visitor);
		/// <summary>
		/// The type the column's values are compared as; null when it is not known yet.
		/// </summary>
		protected virtual Type GetComparerPropertyType() {
			return PropertyAccessor == null ? null : PropertyAccessor.PropertyType;
		}
		internal void SetPropertyAccessor(PropertyAccessor accessor) {
			propertyAccessor = accessor;
		}
		/// <summary>
		/// The field's own type when the accessor knows it, else the comparer type, else object.
		/// </summary>
		public Type GetPreferredDataType() {
			// With an accessor whose PropertyType is int the result is int. With no accessor, or
			// one with a null type, the virtual GetComparerPropertyType decides, and the base
			// version then returns null, giving object.
			if(PropertyAccessor != null && PropertyAccessor.PropertyType != null)
				return PropertyAccessor.PropertyType;
			return GetComparerPropertyType() ?? typeof(object);
		}
		/// <summary>
		/// Default takes the grid's setting; True and False override it.
		/// </summary>
		public bool CalculateActualAllowSort(bool gridAllowSort) {
			// Example: AllowSort Default with a grid value of false gives false; AllowSort False
			// with a grid value of true also gives false.
			if(AllowSort == DefaultBoolean.Default)
				return gridAllowSort;
			return AllowSort == DefaultBoolean.True;
		}
		/// <summary>
		/// Grouping sorts the rows, so a column that may not sort may not group unless AllowGroup is
		/// True.
		/// </summary>
		public bool CalculateActualAllowGroup(bool gridAllowGroup, bool gridAllowSort) {
			// Example: Default, with grouping allowed on the grid but sorting not, gives false.
			// True gives true whatever the grid's sort setting is.
			if(AllowGroup == DefaultBoolean.Default)
				return gridAllowGroup && CalculateActualAllowSort(gridAllowSort);
			return AllowGroup == DefaultBoolean.True;
		}
		/// <summary>
		/// A header tap cycles None, Ascending, Descending and back to Ascending.
		/// </summary>
		public void ChangeSortOrder() {
			// Any order other than Ascending, None included, becomes Ascending.
			SortOrder = SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
		}
		/// <summary>
		/// A new descriptor is built on each read. SortOrder None is sent as Ascending so the
		/// descriptor always has a direction. The comparer itself only orders ascending and the
		/// direction travels in SortOrder.
		/// </summary>
		public SortDescriptor<IRowData> SortComparer {
			get {
				return new SortDescriptor<IRowData> {
					FieldName = FieldName,
					FieldType = GetPreferredDataType(),
					SortMode = SortMode,
					SortOrder = SortOrder == ColumnSortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending,
					AscendingComparer = new ColumnComparer(FieldName)
				};
			}
		}
		/// <summary>
		/// Unlike SortComparer, FieldType comes from GetComparerPropertyType, so it can be null
		/// when no accessor is set. GroupInterval and DisplayFormat go along for building the
		/// groups.
		/// </summary>
		public GroupDescriptor<IRowData> GroupComparer {
			get {
				return new RowDataGroupDescriptor {
					FieldName = FieldName,
					FieldType = GetComparerPropertyType(),
					SortMode = SortMode,
					SortOrder = SortOrder == ColumnSortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending,
					GroupInterval = GroupInterval,
					DisplayFormat = DisplayFormat,
					AscendingComparer = new ColumnComparer(FieldName)
				};
			}
		}
		/// <summary>
		/// Start and any other value fall through to TextAlignment.Start.
		/// </summary>
		public TextAlignment GetTextContentAlignment() {
			switch(ContentAlignment) {
				case ColumnContentAlignment.Center:
					return TextAlignment.Center;
				case ColumnContentAlignment.End:
					return TextAlignment.End;
			}
			return TextAlignment.Start;
		}
		/// <summary>
		/// The layout of a cell's content; fill stretches it over the cell.
		/// </summary>
		public LayoutOptions GetControlContentAlignment(bool fill) {
			if(fill)
				return LayoutOptions.FillAndExpand;
			switch(ContentAlignment) {
				case ColumnContentAlignment.Center:
					return LayoutOptions.Center;
				case ColumnContentAlignment.End:
					return LayoutOptions.End;
			}
			return LayoutOptions.Start;
		}
		/// <summary>
		/// The font comes from the theme current at creation time. The horizontal alignment follows
		/// the column's content alignment, and the label is centred vertically and fills its cell.
		/// </summary>
		internal LabelControl CreateTotalSummaryLabel() {
			LabelControl label = new LabelControl();
			Theme.ThemeManager.Theme.CellCustomizer.Font.ApplyToLabel(label);
			label.XAlign = GetTextContentAlignment();
			label.YAlign = TextAlignment.Center;
			label.HorizontalOptions = LayoutOptions.FillAndExpand;
			label.VerticalOptions = LayoutOptions.FillAndExpand;
			return label;
		}

		/// <summary>
		/// In ColumnComparer this flag only takes part in Equals.
		/// </summary>
		public interface IColumnComparer {
			bool UseGenericMethods { get; set; }
		}
		/// <summary>
		/// Compares two rows by one field: nulls first, then the values' own order (numbers of
		/// different types as numbers), else their text.
		/// </summary>
		class ColumnComparer : IComparer<IRowData>, IColumnComparer {
			/// <summary>
			/// May be null; GetHashCode maps a null name to 0.
			/// </summary>
			readonly string fieldName;
			public bool UseGenericMethods { get; set; }
			public ColumnComparer(string fieldName) {
				this.fieldName = fieldName;
			}
			public int Compare(IRowData x, IRowData y) {
				// Both rows are read by the same field name, so the result is the order of their
				// values for this column.
				return CompareValues(x.GetFieldValue(fieldName), y.GetFieldValue(fieldName));
			}
			static int CompareValues(object a, object b) {
				// Nulls sort first: both null gives 0, only a null gives -1, only b null gives 1.
				if(a == null || b == null)
					return a == null ? (b == null ? 0 : -1) : 1;
				// Values of different numeric types are compared as decimals, so int 5 against
				// double 5.0 gives 0. Two values of the same type skip this step.
				if(a.GetType() != b.GetType() && NumbersComparer.IsNumberType(a.GetType()) && NumbersComparer.IsNumberType(b.GetType()))
					return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
				// Same-type values use their own CompareTo; this is also where two same-type
				// numbers end up.
				IComparable comparable = a as IComparable;
				if(comparable != null && a.GetType() == b.GetType())
					return comparable.CompareTo(b);
				// Everything else is compared as text in the current culture; for example int 10
				// against string "9" compares "10" with "9".
				return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
			}
			public override bool Equals(object obj) {
				ColumnComparer other = obj as ColumnComparer;
				// Comparers are equal when both the field and UseGenericMethods match. The hash
				// uses only the field, which stays consistent because equal comparers share a
				// field.
				return other != null && other.fieldName == fieldName && other.UseGenericMethods == UseGenericMethods;
			}
			public override int GetHashCode() {
				return fieldName == null ? 0 : fieldName.GetHashCode();
			}
		}
		public static class NumbersComparer {
			/// <summary>
			/// Signed and unsigned integers, float, double and decimal; char and bool are not
			/// listed, so they are not treated as numbers.
			/// </summary>
			static readonly Type[] numberTypes = { typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
				typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) };
			/// <summary>
			/// Numeric primitives, decimal, their nullable forms and enums (whose values are numbers).
			/// </summary>
			public static bool IsNumberType(Type type) {
				if(type == null)
					return false;
				// Nullable types are unwrapped first, so int? counts as a number just as int does.
				type = Nullable.GetUnderlyingType(type) ?? type;
				// Enums count as numbers, so an enum value and an int are compared by their
				// numeric values in CompareValues.
				return type.GetTypeInfo().IsEnum || Array.IndexOf(numberTypes, type) >= 0;
			}
		}
	}
}
