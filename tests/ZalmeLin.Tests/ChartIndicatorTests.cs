using System.IO;
using System.Linq;
using Base.Context;
using Base.Drawing.Context;
using ZalmeLin.Chart.Pages.Formulas;
using ZalmeLin.Common;
using Xunit;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The indicators as the chart page adds them: the list read from formula.dat at start, the MA
	/// overlay on the price pane and the MACD pane, computed by the formula engine from the bars.
	/// </summary>
	[Collection("Statics")]
	public class ChartIndicatorTests
	{
		[Fact]
		public void ChartListsFormulaDatAndShowsMaAndMacdOfTheBars()
		{
			// 300 daily bars, closes 10.30 rising 0.10 a day: MA(n) of the last bar is the close
			// (n - 1) / 2 days back; the EMAs lag 0.55 and 1.25, so DIF and DEA settle at 0.70.
			var chart = new ChartEngineTests().chart;
			// As MainActivity and the login page set them up.
			FileUtils.formula = new FormulaEngine();
			FileUtils.file = new AppTests.TempFiles();
			using (var s = typeof(CompilerInput).Assembly.GetManifestResourceStream("ZalmeLin.Files.formula.dat"))
			using (var m = new MemoryStream())
			{
				s.CopyTo(m);
				FileUtils.file.SaveToFile("formula.dat", m.ToArray());
			}
			Settings.LoadFormula();
			var list = new FormulaSelectorModel();
			Assert.Equal(new[] { "MA", "MACD", "MID", "RSI", "VT" }, list.Data.Select(f => f.Code));

			var ma = list.Match("MA").Model;
			var macd = list.Match("MACD").Model;
			chart.CreateAutoFormulaDataSet(ma);
			chart.CreateAutoFormulaDataSet(macd);
			chart.FormulaModel(0).OnSize(400, 150);

			var overlay = ((FormulaContext)chart.FrameCtx.GetSlave(ma)).Formula;
			Assert.Equal("MA(5,10,20,60)", overlay.Display);
			Assert.Equal(40.00, overlay["MA1"][299], 4);
			Assert.Equal(39.75, overlay["MA2"][299], 4);
			Assert.Equal(39.25, overlay["MA3"][299], 4);
			Assert.Equal(37.25, overlay["MA4"][299], 4);
			Assert.Equal(59, overlay.Lines[3].StartIndex);
			var pane = ((FormulaContext)chart.FrameCtx.GetFormula(macd)).Formula;
			Assert.Equal(300, pane.RecordCount);
			Assert.Equal(0.70, pane["DIF"][299], 3);
			Assert.Equal(0.70, pane["DEA"][299], 3);
			Assert.Equal(0.00, pane["MACD"][299], 3);
		}
	}
}
