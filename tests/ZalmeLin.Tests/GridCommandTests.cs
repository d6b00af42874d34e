using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Localization;
using Xunit;

namespace ZalmeLin.Tests
{
	public class GridCommandTests
	{
		[Fact]
		public void GridLocalizerGivesTheResourceTextElseEnglish()
		{
			XtraLocalizer<GridStringId> saved = XtraLocalizer<GridStringId>.Active;
			try {
				GridLocalizer.SetResource("ZalmeLin.Tests.GridLocalizerTestRes", typeof(GridCommandTests).Assembly);
				Assert.Equal("升序", GridLocalizer.GetString(GridStringId.MenuCmd_ColumnSortAscending));
				// A key the resource lacks, then a resource that is missing altogether.
				Assert.Equal("Sort Descending", GridLocalizer.GetString(GridStringId.MenuCmd_ColumnSortDescending));
				GridLocalizer.SetResource("ZalmeLin.Tests.NoSuchRes", typeof(GridCommandTests).Assembly);
				Assert.Equal("Sort Ascending", GridLocalizer.GetString(GridStringId.MenuCmd_ColumnSortAscending));
			} finally {
				XtraLocalizer<GridStringId>.Active = saved;
			}
		}
	}
}
