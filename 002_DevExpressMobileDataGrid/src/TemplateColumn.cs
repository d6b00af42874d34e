using System;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// A column whose cells, editor and header are built from templates. The cell view gets the
	/// cell's CellData as BindingContext, the header view the column's GridColumnData.
	/// </summary>
	public class TemplateColumn : GridColumn {
		public DataTemplate DisplayTemplate { get; set; }
		public DataTemplate EditTemplate { get; set; }
		public DataTemplate HeaderTemplate { get; set; }
		protected override Type GetComparerPropertyType() {
			if(PropertyAccessor == null || PropertyAccessor.PropertyType == null)
				return null;
			return PropertyAccessor.PropertyType;
		}
		protected internal override void Visit(IGridColumnVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
