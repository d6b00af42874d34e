/*
 * Runs the app's socket client against a QuoteServer Server that serves MarketData loaded from its
 * default directory. Each test gets a new server on a free port, and SocketRig points the app's
 * static settings at it. The tests then log in and check what lands in Globals and Settings. They
 * also subscribe a stock and watch its prices move and stop, and load the day's minutes into a
 * chart. Dispose stops the app's hub and the server.
 */
using System;
using System.Linq;
using System.Threading;
using Base.Context;
using Base.DataSet;
using Base.Services.Socket;
using Base.Services.Socket.Historic;
using QuoteServer;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using Xunit;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The app's own client against the stand-in market-data server, started on a free port.
	/// </summary>
	[Collection("Statics")]
	public class QuoteServerTests : IDisposable
	{
		readonly MarketData data = MarketData.Load(MarketData.DefaultDirectory);
		readonly Server server;

		public QuoteServerTests()
		{
			server = new Server(data, Bars.ChinaNow);
			// Port 0 lets the OS choose a free port, which server.Port then reports to SocketRig.
			server.Start(0, 100);
			SocketRig.Init(server.Port);
		}

		public void Dispose()
		{
			SocketHub.Stop();
			server.Stop();
		}

		[Fact]
		public void LoginFillsGlobalsWithTheServersStocksExchangesAndBlocks()
		{
			// Login blocks for up to 10 s and returns null when the login fails.
			var info = SocketRig.Login("demo", "demo123");

			Assert.NotNull(info);
			Assert.True(StockItem.LoginOK);
			Assert.Equal(12, Globals.VarIDDict.Count);
			Assert.Equal("贵州茅台", Globals.VarIDDict[4].Name);
			Assert.Equal("SZ", Globals.VarIDDict[8].Exchange.MarketString);
			Assert.Equal(new[] { "SH", "SZ" }, Globals.ExchDict.Values.Select(e => e.MarketString));
			Assert.Equal(new[] { "上证A股", "深证A股", "指数" }, Globals.BlockList.Skip(1).Select(b => b.Code));
			Assert.Equal("名称", Globals.FieldList[SID.名称].Name);
			Assert.Contains(Globals.CommandList[0], c => c.Name == "行情报价");
			Assert.Equal("http://127.0.0.1:8810/home", Globals.HomePage.URL);
			Assert.Equal("示例证券有限公司", Settings.Company);
			Assert.Equal("行情演示", Settings.Title);
		}

		[Fact]
		public void WrongPasswordFailsTheLogin()
		{
			// One character short of the right password.
			Assert.Null(SocketRig.Login("demo", "demo12"));
			Assert.False(StockItem.LoginOK);
		}

		[Fact]
		public void SubscribedStockGetsMovingPricesUntilDropped()
		{
			SocketRig.Login("demo", "demo123");
			StockItem stock = Globals.VarIDDict[3];
			// The last daily bar is today, so the next-to-last close is the previous settle the
			// stock must report.
			var days = server.Bars.Daily(data.Stocks.First(s => s.Id == 3));

			// use() and unuse() only mark the stock; the subscription is sent by the UpdateStock
			// call that follows each.
			stock.use();
			SocketHub.UpdateStock();
			SocketRig.WaitFor(() => stock.Value[(int)VCPIndex.PriceIndex] != 0, "first price");
			Assert.Equal((float)days[days.Count - 2].Close, stock.Value[(int)VCPIndex.LastSettleIndex]);
			Assert.InRange(stock.DateTime, Bars.ChinaNow.AddMinutes(-1), Bars.ChinaNow.AddMinutes(1));
			float volume = stock.Value[(int)VCPIndex.VolumeIndex];
			SocketRig.WaitFor(() => stock.Value[(int)VCPIndex.VolumeIndex] > volume, "moving volume");

			stock.unuse();
			SocketHub.UpdateStock();
			// The first sleep lets updates already in flight arrive. After that, the volume must
			// hold still for 400 ms.
			Thread.Sleep(300);
			volume = stock.Value[(int)VCPIndex.VolumeIndex];
			Thread.Sleep(400);
			Assert.Equal(volume, stock.Value[(int)VCPIndex.VolumeIndex]);
		}

		[Fact]
		public void ChartLoadsTheDaysMinutesFromTheServer()
		{
			SocketRig.Login("demo", "demo123");
			var chart = SocketRig.Chart();
			StockItem stock = Globals.VarIDDict[4];
			var days = server.Bars.Daily(data.Stocks.First(s => s.Id == 4));
			// The expected minutes are computed by the server's own Bars, so they match what it
			// sends.
			var minutes = server.Bars.MinutesToNow(data.Stocks.First(s => s.Id == 4), days[days.Count - 1]);
			int n = minutes.Count;

			// The chart's own symbol has no code, so the records it ends up with come only from
			// this query.
			SocketRig.Query(new SocketHistoricProductor(), stock, HistoricDataSetType.Minute, -1);

			SocketRig.WaitFor(() => chart.FrameCtx.Proxy.RecordCount == n, "the day's minutes so far");
			Assert.Equal(Bars.ToChina(minutes[0].Time), chart.FrameCtx.Proxy.GetDateTime(0));
			Assert.Equal(Bars.ToChina(minutes[n - 1].Time), chart.FrameCtx.Proxy.GetDateTime(n - 1));
			// Column 4 is compared with each bar's Close and column 2 with its High, to 2 decimal
			// places.
			Assert.Equal(minutes[n - 1].Close, chart.FrameCtx.Proxy[n - 1, 4], 2);
			Assert.Equal(minutes.Max(b => b.High), Enumerable.Range(0, n).Max(i => chart.FrameCtx.Proxy[i, 2]), 2);
			Assert.True(stock.LastV >= (float)minutes.Sum(b => b.Volume));
		}
	}
}
