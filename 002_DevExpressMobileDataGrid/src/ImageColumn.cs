/*
 * Column that disallows sorting, auto filtering and grouping, and is read-only. Its comparer type
 * is object, and Visit dispatches to the visitor's ImageColumn overload.
 */
using System;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Utils;

namespace DevExpress.Mobile.DataGrid {
	public class ImageColumn : GridColumn {
		public ImageColumn() {
			this.AllowSort = DefaultBoolean.False;
			this.AllowAutoFilter = false;
			this.AllowGroup = DefaultBoolean.False;
			this.IsReadOnly = true;
		}
		protected override Type GetComparerPropertyType() {
			return typeof(object);
		}
		protected internal override void Visit(IGridColumnVisitor visitor) {
			visitor.Visit(this);
		}
	}
}
