using System;
using System.Collections.ObjectModel;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Theme;
using Xamarin.Forms;

namespace GridExample
{
	/// <summary>A row of the example: a text, a number, a date and a switch field.</summary>
	public class Stock
	{
		public string Symbol { get; set; }
		public string Market { get; set; }
		public double Price { get; set; }
		public DateTime Listed { get; set; }
		public bool Watched { get; set; }
	}

	/// <summary>
	/// One page holding a grid over a few stocks, with a total summary of the prices, a new-item
	/// row, a Delete swipe button and a Columns toolbar item for the column chooser. The grid's own
	/// gestures and menus do the rest: tap a header to sort, hold a header for the column menu, hold
	/// a row for the row menu (edit, delete, sort, group), hold a group row or tap the total summary
	/// for their summary menus.
	/// </summary>
	public class ExampleApp : Application
	{
		public ExampleApp()
		{
			var stocks = new ObservableCollection<Stock> {
				new Stock { Symbol = "ABC", Market = "SH", Price = 12.5, Listed = new DateTime(2001, 3, 5), Watched = true },
				new Stock { Symbol = "XYZ", Market = "SZ", Price = 8.25, Listed = new DateTime(2010, 7, 1) },
				new Stock { Symbol = "KLM", Market = "SH", Price = 30, Listed = new DateTime(1998, 11, 20) },
				new Stock { Symbol = "DEF", Market = "SZ", Price = 4.75, Listed = new DateTime(2015, 1, 9), Watched = true },
			};
			var grid = new GridControl { ColumnsAutoWidth = true, IsNewItemRowVisible = true };
			grid.Columns.Add(new TextColumn { FieldName = "Market" });
			grid.Columns.Add(new TextColumn { FieldName = "Symbol" });
			grid.Columns.Add(new NumberColumn { FieldName = "Price" });
			grid.Columns.Add(new DateColumn { FieldName = "Listed", DisplayFormat = "{0:yyyy-MM-dd}" });
			grid.Columns.Add(new SwitchColumn { FieldName = "Watched" });
			grid.TotalSummaries.Add(new GridColumnSummary { FieldName = "Price", Type = SummaryType.Sum });
			grid.LeftSwipeButtons.Add(new SwipeButtonInfo { ButtonName = "Delete", AutoCloseOnTap = true });
			grid.SwipeButtonClick += (s, e) => grid.DeleteRow(e.RowHandle);
			grid.ItemsSource = stocks;
			var page = new ContentPage { Title = "Grid example (" + ThemeManager.ThemeName + " theme)", Content = grid };
			page.ToolbarItems.Add(new ToolbarItem { Text = "Columns", Command = new Command(grid.ShowColumnChooser) });
			MainPage = page;
		}
	}
}
