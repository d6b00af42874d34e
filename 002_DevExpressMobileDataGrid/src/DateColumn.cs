/*
 * A column whose values compare as DateTime, aligned to the end, and dispatched to the visitor's
 * date overload.
 */
using System;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	public class DateColumn : GridColumn {
		public DateColumn() {
			this.ContentAlignment = ColumnContentAlignment.End;
		}
		protected override Type GetComparerPropertyType() {
			return typeof(DateTime);
		}
		protected internal override void Visit(IGridColumnVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
