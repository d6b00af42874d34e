using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using OxyPlot;
using Xunit;
using Base.DataSet.Historic;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The quote rows and the chart drawn through OxyPlot.Core's SVG render context, in the dark
	/// theme: rises red, falls green.
	/// </summary>
	[Collection("Statics")]
	public class OxyPlotTests
	{
		static string Svg(Action<IRenderContext> draw, double width, double height)
		{
			using (var stream = new MemoryStream())
			{
				using (var rc = new SvgRenderContext(stream, width, height, false, new PdfRenderContext(width, height, OxyColors.Black), OxyColors.Black))
				{
					draw(rc);
					rc.Complete();
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		/// <summary>
		/// The colour of the text that starts with the given one.
		/// </summary>
		static string Fill(string svg, string text)
		{
			Match m = Regex.Match(svg, "fill=\"([^\"]+)\">" + Regex.Escape(text) + "[^<]*</text>");
			Assert.True(m.Success, text + " is not drawn");
			return m.Groups[1].Value;
		}

		static string Rgb(OxyColor c)
		{
			return "rgb(" + c.R + "," + c.G + "," + c.B + ")";
		}

		public OxyPlotTests()
		{
			OxyTheme.InitDark();
			StockItem.ColorFore = OxyTheme.ForeColor;
		}

		[Fact]
		public void QuoteRowShowsNameCodeAndPricesInTheUpAndDownColours()
		{
			// The fields as the login lists them: prices, volumes, the change and its rate.
			foreach (byte id in new byte[] { 1, 2, 3, 4, 5, 11, 22, 23, 24 })
				Globals.FieldList[id] = new FieldInfo { ID = id, Type = FieldType.PriceField };
			foreach (byte id in new byte[] { 6, 12, 17, 18, 19, 154, 155 })
				Globals.FieldList[id] = new FieldInfo { ID = id, Type = FieldType.VolumeField };
			Globals.FieldList[133] = new FieldInfo { ID = 133, Type = FieldType.PercentField };
			Globals.FieldList[134] = new FieldInfo { ID = 134, Type = FieldType.UpdownField };
			Globals.FieldList[135] = new FieldInfo { ID = 135, Type = FieldType.PercentField };
			Globals.ExchDict[0] = new ExchangeInfo();
			var item = new StockItem { ID = 9, Code = "600000", Name = "PFYH", Dec = 2, exchange2 = 0 };
			item.Init();
			// Last 10.50 over a settle of 10.00; the day's low 9.90 is under the settle.
			item.Value[(int)VCPIndex.LastSettleIndex] = 10.00f;
			item.Value[(int)VCPIndex.OpenIndex] = 10.10f;
			item.Value[(int)VCPIndex.HighIndex] = 10.60f;
			item.Value[(int)VCPIndex.LowIndex] = 9.90f;
			item.Value[(int)VCPIndex.PriceIndex] = 10.50f;
			item.Value[(int)VCPIndex.Bid1Index] = 10.49f;
			item.Value[(int)VCPIndex.BidVolume1Index] = 300;
			item.Value[(int)VCPIndex.VolumeIndex] = 12300;
			item.PriceChange();
			StockItem.FontHeight = 20;

			string left = Svg(rc => item.DrawLeft(rc, 300, 40, 0), 300, 40);
			string right = Svg(rc => item.DrawRight(rc, 900, 40, 0), 900, 40);

			Assert.Equal(Rgb(OxyTheme.ForeColor), Fill(left, "PFYH"));
			Assert.Equal(Rgb(OxyTheme.ForeColor), Fill(left, "600000"));
			Assert.Equal(Rgb(OxyTheme.UpColor), Fill(left, "10.50"));
			Assert.Equal(Rgb(OxyTheme.UpColor), Fill(left, "0.50"));
			Assert.Equal(Rgb(OxyTheme.UpColor), Fill(right, "10.60"));
			Assert.Equal(Rgb(OxyTheme.DownColor), Fill(right, "9.90"));
			Assert.Equal(Rgb(OxyTheme.ForeColor), Fill(right, "12300"));
		}

		/// <summary>
		/// The chart of 300 rising daily bars of ChartEngineTests, as the SVG exporter draws it:
		/// each visible bar a hollow up candle. The model layer leaves the last bar to the
		/// view-port layer, and the exporter draws both.
		/// </summary>
		[Fact]
		public void MasterChartShowsTheBarsAsCandlesAndTheHeaderThePrice()
		{
			var chart = new ChartEngineTests().chart;
			var ctx = chart.FrameCtx;
			chart.MasterModel.OnSize(400, 300);
			// Hollow up-coloured boxes, other than the panel's 400-wide border.
			string candle = "<rect (?![^>]*width=\"400\")[^>]*style=\"fill:none;stroke:" + Regex.Escape(Rgb(OxyTheme.UpColor));
			int bars = ctx.Right - ctx.Left + 1;

			string all = SvgExporter.ExportToString(chart.MasterModel, 400, 300, false);
			string model = Svg(rc => chart.MasterModel.Render(rc, new OxyRect(0, 0, 400, 300), 1), 400, 300);
			string viewPort = Svg(rc => chart.MasterModel.Render(rc, new OxyRect(0, 0, 400, 300), 2), 400, 300);

			Assert.True(bars > 1);
			Assert.Equal(bars, Regex.Matches(all, candle).Count);
			Assert.Equal(bars - 1, Regex.Matches(model, candle).Count);
			Assert.Single(Regex.Matches(viewPort, candle));

			ctx.StockItem.Init();
			chart.header.CurrentItem = ctx.StockItem;
			chart.HeaderModel.OnSize(400, 20);
			string header = SvgExporter.ExportToString(chart.HeaderModel, 400, 20, false);
			HistoricRecord bar = ctx.CurrentRecord;
			Assert.Equal(Rgb(OxyTheme.UpColor), Fill(header, bar.Close.ToString("F2") + " "));
			Assert.Equal(Rgb(OxyTheme.UpColor), Fill(header, "H" + bar.High.ToString("F2")));
			Assert.Equal(Rgb(OxyTheme.DownColor), Fill(header, "L" + bar.Low.ToString("F2")));
		}

		/// <summary>
		/// The same bars in the mountain layout: the area under the closes is filled down to the
		/// price pane's bottom.
		/// </summary>
		[Fact]
		public void MountainLayoutFillsUnderTheClosesDownToThePanesBottom()
		{
			var chart = new ChartEngineTests().chart;
			chart.SetChartType(HistoricLayout.Mountain);
			chart.MasterModel.OnSize(400, 300);
			string model = Svg(rc => chart.MasterModel.Render(rc, new OxyRect(0, 0, 400, 300), 1), 400, 300);

			var points = Regex.Match(model, "<polygon points=\"([^\"]+)\"").Groups[1].Value.Split(' ')
				.Select(p => p.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();
			int n = points.Count;
			// The closes rise, so each lies above the bottom edge, which runs from under the last
			// close back to under the first.
			Assert.True(n > 3);
			Assert.Equal(points[n - 3][0], points[n - 2][0]);
			Assert.Equal(points[0][0], points[n - 1][0]);
			Assert.Equal(points[n - 2][1], points[n - 1][1]);
			Assert.All(points.Take(n - 2), p => Assert.True(p[1] < points[n - 1][1]));
		}
	}
}
