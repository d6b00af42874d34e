/*
 * Defines four shared chart layout items, each with a localized name and a packaged icon, and maps
 * an item to HistoricLayout. The item class keeps the default Equals, so matching is by instance.
 * Only these four objects map, and any other item, even one with the same name, gives None.
 */
using System;
using Base.DataSet.Historic;
using Base.DataSet.Formula;
using ZalmeLin.Resources;

namespace ZalmeLin.Chart.Pages.Models
{
	internal class ChartLayoutModel
	{
		public static ChartLayoutItem Lineal = new ChartLayoutItem(ResxChart.Type_Lineal, "ms-appx:///Assets/ChartTypes/CxLineal16.png");
		public static ChartLayoutItem Ohlc = new ChartLayoutItem(ResxChart.Type_OHLC, "ms-appx:///Assets/ChartTypes/CxOhlc16.png");
		public static ChartLayoutItem Candle = new ChartLayoutItem(ResxChart.Type_Candle, "ms-appx:///Assets/ChartTypes/CxCandle16.png");
		public static ChartLayoutItem Mountain = new ChartLayoutItem(ResxChart.Type_Mountain, "ms-appx:///Assets/ChartTypes/CxMountain16.png");

		public static HistoricLayout ToHistoricLayout(ChartLayoutItem item)
		{
			if (Ohlc.Equals(item)) return HistoricLayout.Ohlc;
			else if (Candle.Equals(item)) return HistoricLayout.Candle;
			else if (Lineal.Equals(item)) return HistoricLayout.Lineal;
			else if (Mountain.Equals(item)) return HistoricLayout.Mountain;
			return HistoricLayout.None;
		}
	}
}
