/*
 * Defines four shared compression items (minutes, daily, weekly, monthly) with localized names and
 * icons, and converts one to HistoricDataSetType. The item class keeps the default Equals, so
 * matching is by instance. Only these four objects map, and anything else, including null, gives
 * Undefined.
 */
using System;
using Base.DataSet;
using Base.DataSet.Formula;
using ZalmeLin.Resources;

namespace ZalmeLin.Chart.Pages.Models
{
	internal class CompressionTypeModel
	{
		public static CompressionTypeItem Minutes = new CompressionTypeItem(ResxChart.Data_Minutes, "ms-appx:///Assets/Layouts/CxMinutes16.png");
		public static CompressionTypeItem Daily = new CompressionTypeItem(ResxChart.Data_Daily, "ms-appx:///Assets/Layouts/CxDaily16.png");
		public static CompressionTypeItem Weekly = new CompressionTypeItem(ResxChart.Data_Weekly, "ms-appx:///Assets/Layouts/CxWeekly16.png");
		public static CompressionTypeItem Monthly = new CompressionTypeItem(ResxChart.Data_Monthly, "ms-appx:///Assets/Layouts/CxMonthly16.png");

		public static HistoricDataSetType ToHistoricDataSetType(CompressionTypeItem type)
		{
			if (Daily.Equals(type)) return HistoricDataSetType.Day;
			else if (Minutes.Equals(type)) return HistoricDataSetType.Minute;
			else if (Weekly.Equals(type)) return HistoricDataSetType.Week;
			else if (Monthly.Equals(type)) return HistoricDataSetType.Month;
			return HistoricDataSetType.Undefined;
		}
	}
}
