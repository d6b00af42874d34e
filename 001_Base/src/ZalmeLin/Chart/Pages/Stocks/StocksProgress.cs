/*
 * Holds a static progress sink that can be set but not read from outside.
 */
using System;

namespace ZalmeLin.Chart.Pages.Stocks
{
	public static class StocksProgress
	{
		private static IStocksProgress progress;
		public static IStocksProgress Progress
		{
			set { progress = value; }
		}
	}
}
