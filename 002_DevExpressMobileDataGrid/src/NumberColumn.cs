/*
 * Text column aligned to the content end. It compares by its bound property's type, or by null
 * when there is no accessor or property type.
 */
using System;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	public class NumberColumn : TextColumn {
		public NumberColumn() {
			this.ContentAlignment = ColumnContentAlignment.End;
		}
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
