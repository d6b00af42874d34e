/*
 * Drives the chart model end to end against an in-process history connection. xUnit builds a new
 * instance for each test, so the constructor runs each time: it resets the shared statics, builds
 * a chart for stock 7 and delivers a 300-bar reply made by HistoryReply. Tests then send further
 * replies or queries and check the request count, the loaded records, the price and time scale
 * steps, a MACD pane's range, the saved workspace round trip and the stock's search matching. The
 * transport is static and shared with other test classes, so each test's request count starts from
 * the constructor's single request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Base.Context;
using Base.Context.Storage;
using Base.DataSet;
using Base.DataSet.Formula;
using Base.DataSet.Historic;
using Base.Drawing.Calculus;
using Base.Drawing.Calculus.Scale;
using Base.Service.Socket;
using Base.Services.Socket;
using Base.Services.Socket.Login;
using Base.Util;
using Base.Xml;
using ZalmeLin.Chart.Bridge;
using ZalmeLin.Chart.Historic;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Common;
using ZalmeLin.Controls;
using Xunit;
using AppContext = Base.Context.AppContext;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The chart engine of 001, run as the app runs it: a chart asks the history connection for
	/// daily bars, the reply goes through the socket productor into the chart frame, which then
	/// draws its price and time scales and saves its workspace.
	/// </summary>
	[Collection("Statics")]
	public class ChartEngineTests
	{
		/// <summary>
		/// The history connection: keeps what the chart sends and hands it the server's reply when
		/// the test says so.
		/// </summary>
		internal class HistoryTransport : ITransportResource, ITransPortFactory
		{
			/// <summary>
			/// Every packet the chart sends, in order; tests count it and read bytes of the last
			/// one, so the constructor clears it because the instance outlives each test.
			/// </summary>
			public readonly List<byte[]> Sent = new List<byte[]>();
			public event Action<ITransportResource> ConnectionError;
			public event Action<byte[], int> DataReceived;
			public string ip { get { return "127.0.0.1"; } }
			public bool IsConnected { get { return true; } }
			/// <summary>
			/// Returning the same object means every connection the hub makes from this factory is
			/// this one transport, so all requests land in Sent and each Deliver reaches its
			/// subscribers.
			/// </summary>
			public ITransportResource Create() { return this; }
			public Task ConnectAsync(string IpAdress, int Port) { return Task.CompletedTask; }
			public Task DisconnectAsync() { return Task.CompletedTask; }
			public string GetAddresses(string web) { return web; }
			public void SendData(byte[] data) { Sent.Add(data); }
			/// <summary>
			/// Raises DataReceived synchronously with the whole packet as one read; if nothing has
			/// subscribed yet the event is null and the call throws NullReferenceException, so a
			/// chart must have opened its connection first.
			/// </summary>
			public void Deliver(byte[] reply) { DataReceived(reply, reply.Length); }
		}

		/// <summary>
		/// The main thread: runs relayed work at once.
		/// </summary>
		internal class InlineDispatcher : ICoreDispatcher
		{
			/// <summary>
			/// Ignores the first argument and runs the action on the calling thread, so work
			/// relayed while a reply is handled is done before Deliver returns.
			/// </summary>
			public void RunAsync(int v, Action p) { p(); }
		}

		/// <summary>
		/// The same ID is registered in Globals.VarIDDict and written into every reply, tying the
		/// replies to that stock.
		/// </summary>
		const int StockId = 7;
		static readonly DateTime FirstDay = new DateTime(2025, 1, 2);

		/// <summary>
		/// A HistoryEx reply of daily bars from FirstDay, prices with 2 decimals rising 0.10 a day;
		/// or of bars of another type, from another day, a given number of days apart.
		/// </summary>
		internal static byte[] HistoryReply(int days, HistoricDataSetType type = HistoricDataSetType.Day, DateTime? from = null, uint daysApart = 1)
		{
			var body = new MemoryStream();
			var w = new BinaryWriter(body);
			w.Write((ushort)PacketType.HistoryPacketEx);
			w.Write(StockId);
			w.Write((ushort)type);
			w.Write((short)1);
			w.Write(86400);
			w.Write(0f);
			w.Write(0f);
			// Seconds from 1970-01-01 to the start moment less eight hours; divided by 86400 below
			// it becomes the whole-day count written for the first bar.
			uint first = (uint)((from ?? FirstDay).AddHours(-8) - new DateTime(1970, 1, 1)).TotalSeconds;
			for (int i = 0; i < days; i++)
			{
				// The first bar carries its day number and each later bar only the gap in days
				// from the one before, so with daysApart 7 the bars land a week apart.
				w.Write(i == 0 ? first / 86400 : daysApart);
				w.Write(20);				// open - low
				w.Write(50);				// high - low
				// Read at the stock's two decimals, bar i has low 10.00 + 0.10 i and close low +
				// 0.30, so bar 0 closes at 10.30 and bar 299 at 40.20.
				w.Write(1000 + 10 * i);		// low
				w.Write(30);				// close - low
				w.Write(1000f);
				w.Write(10000f);
				w.Write(0u);
			}
			var packet = new MemoryStream();
			var pw = new BinaryWriter(packet);
			// The length prefix counts itself and the flag byte, 4 + 1 + body, so a 100-byte body
			// gives 105.
			pw.Write((int)body.Length + 5);
			pw.Write((byte)0);
			pw.Write(body.ToArray());
			return packet.ToArray();
		}

		/// <summary>
		/// One for all tests: the app keeps its history productor, and the productor its
		/// connection.
		/// </summary>
		internal static readonly HistoryTransport transport = new HistoryTransport();
		internal ChartControlModel chart;
		/// <summary>
		/// Set by the HistoricDataSetCreated handler the constructor attaches.
		/// </summary>
		bool created;

		/// <summary>
		/// A chart of 300 daily bars on a 1000 x 600 board.
		/// </summary>
		public ChartEngineTests()
		{
			// Every static the chart reads is reset here, because these values survive from one
			// test and class to the next.
			AppContext.Initialize(new Dictionary<string, object>());
			WindowsStoreStorage.Dict = new Dictionary<string, object>();
			Settings.storage = new WindowsStoreStorage();
			// Set before the chart is created, so its history connection comes from the shared
			// transport.
			SocketHub._socketFactory = transport;
			// Cleared so a test sees only its own requests, beginning with the one the chart sends
			// below.
			transport.Sent.Clear();
			GlobalRelayer.Relayer = new InlineDispatcher();
			StockItemBase.CanUpdate = true;
			Globals.ExchDict[0] = new ExchangeInfo();
			var stock = new StockItem { ID = StockId, Code = "601318", Name = "中国平安", Dec = 2, exchange2 = 0 };
			Globals.VarIDDict[StockId] = stock;

			chart = new ChartControlModel();
			chart.Loaded();
			// Subscribed before the reply arrives so the flag records the data set being made.
			chart.FrameCtx.HistoricDataSetCreated += (s, e) => created = true;
			chart.FrameCtx.Study.StockItemUI = stock;
			chart.FrameCtx.Study.SetCompTypeAndUnits(new ChartPeriodBase(HistoricDataSetType.Day, 1));
			chart.FrameCtx.SetMasterDimensions(1000, 600);
			// Answers the constructor's single request with 300 daily bars, one calendar day
			// apart, from 2025-01-02 to 2025-10-28.
			transport.Deliver(HistoryReply(300));
		}

		[Fact]
		public void HistoryReplyEndsTheDownloadInMainHistoricLoaded()
		{
			// One request covered the whole 300-bar download.
			Assert.Single(transport.Sent);
			Assert.True(created);
			Assert.False(chart.FrameCtx.Proxy.IsDownloadInProgress);
			Assert.Equal(300, chart.FrameCtx.Proxy.RecordCount);
			Assert.True(chart.FrameCtx.IsInicialized);
		}

		[Fact]
		public void AQueryKeptWhileWaitingIsSentOnceWhenTheReplyComes()
		{
			var proxy = (HistoricDataProxy)chart.FrameCtx.Proxy;
			// Three sends in all: the constructor's request, then one for these two queries, the
			// second held while the first is unanswered and sent once when a reply comes in.
			proxy.QueryUpdate();
			proxy.QueryUpdate();
			// Each reply is one bar on FirstDay + 299, the last day already loaded.
			transport.Deliver(HistoryReply(1, HistoricDataSetType.Day, FirstDay.AddDays(299)));
			transport.Deliver(HistoryReply(1, HistoricDataSetType.Day, FirstDay.AddDays(299)));

			Assert.Equal(3, transport.Sent.Count);
		}

		[Fact]
		public void ALaterDayOfTheLastWeekUpdatesTheWeeklyBar()
		{
			// Switching to weekly; the ten-bar reply below leaves ten records in place of the 300
			// daily ones.
			chart.FrameCtx.Study.SetCompTypeAndUnits(new ChartPeriodBase(HistoricDataSetType.Week, 1));
			// Ten Mondays, the last 2025-01-06; then the Friday of that week.
			transport.Deliver(HistoryReply(10, HistoricDataSetType.Week, new DateTime(2024, 11, 4, 8, 0, 0), 7));
			((HistoricDataProxy)chart.FrameCtx.Proxy).QueryUpdate();
			// One bar on the Friday of the last week; the count stays at 10, and bar 9 holds
			// 10.30, the value this reply builds for its bar 0 (1000 + 30), instead of the 11.20
			// the ten-bar reply gave it.
			transport.Deliver(HistoryReply(1, HistoricDataSetType.Week, new DateTime(2025, 1, 10, 8, 0, 0)));

			Assert.Equal(10, chart.FrameCtx.Proxy.RecordCount);
			Assert.Equal(10.30, chart.FrameCtx.Proxy[9, 4], 4);
		}

		[Fact]
		public void PriceScaleTakesNiceStepsInsideTheVisibleRange()
		{
			var master = chart.FrameCtx.Master;
			var prices = new List<double>();
			// Collects the price of each grid line of the master pane.
			master.ForEachPrice(p => prices.Add(p.Price));

			Assert.InRange(prices.Count, 2, 8);
			double step = prices[1] - prices[0];
			// Scales the step into [1, 10): a step of 0.5 gives floor(log10 0.5) = -1 and mantissa
			// 5; rounding to 6 places absorbs floating error before the 1-2-5 check.
			double mantissa = step / Math.Pow(10, Math.Floor(Math.Log10(step)));
			Assert.Contains(Math.Round(mantissa, 6), new[] { 1d, 2d, 5d });
			for (int i = 0; i < prices.Count; i++)
			{
				Assert.InRange(prices[i], master.Bottom, master.Top);
				// Each line sits a whole number of steps above the first.
				Assert.Equal(prices[0] + i * step, prices[i], 6);
			}
		}

		[Fact]
		public void PriceScaleOfAHalfOpenRangeDrawsNoLines()
		{
			var generator = new HistoricScaleGenerator(chart.FrameCtx);
			var range = new VerticalRange();
			// Only a top is set and the bottom stays unset, so the range is open at one end.
			range.CheckSetMax(12.5);

			generator.Generate(range, 400);

			int lines = 0;
			generator.ForEach(p => lines++);
			Assert.Equal(0, lines);
		}

		[Fact]
		public void TimeScaleLabelsTheFirstBarOfMonthsAtEvenSteps()
		{
			var ctx = chart.FrameCtx;
			var months = new List<int>();
			ctx.TimeGenerator.ForEach(d =>
			{
				Assert.InRange(d.Index, ctx.Left, ctx.Right);
				// Only depth-1 entries are checked, and each must fall on the first of a month.
				if (d.Deep == 1)
				{
					DateTime day = ctx.Proxy.GetDateTime(d.Index);
					Assert.Equal(1, day.Day);
					months.Add(day.Month);
				}
			});

			// With a bar on every calendar day from 2025-01-02 to 2025-10-28, a month's first bar
			// is its day 1 and month numbers rise within one year, keeping the differences
			// positive.
			Assert.True(months.Count >= 2);
			int step = months[1] - months[0];
			Assert.Contains(step, new[] { 1, 2, 5 });
			for (int i = 1; i < months.Count; i++)
				Assert.Equal(step, months[i] - months[i - 1]);
		}

		[Fact]
		public void FormulaInItsOwnPaneGetsItsRangeWhenFirstCalculated()
		{
			// LoadFormula takes a path, so the embedded formula.dat is copied to a uniquely named
			// temp file, loaded from there and then deleted.
			var path = Path.Combine(Path.GetTempPath(), "formula-" + Guid.NewGuid() + ".dat");
			using (var s = typeof(CompilerInput).Assembly.GetManifestResourceStream("ZalmeLin.Files.formula.dat"))
			using (var f = File.Create(path))
				s.CopyTo(f);
			var engine = new FormulaEngine();
			var file = new FormulaFile();
			Assert.True(engine.LoadFormula(path, ref file));
			File.Delete(path);
			FileUtils.formula = engine;
			var model = new FormulaModelInfo(false, new FormulaDefinition { Formula = file.Indicator[0].First(f => f.Code == "MACD") });

			chart.CreateAutoFormulaDataSet(model);
			var board = chart.FrameCtx.GetFormula(model);
			board.Height = 200;
			chart.FrameCtx.StartUpdatingFormulaDataSet(model);

			Assert.Equal(FormulaAdjustMode.Full, model.AdjustMode);
			// The MACD range must span zero and be finite.
			Assert.True(board.Bottom < 0 && board.Top > 0 && !double.IsInfinity(board.Top - board.Bottom));
			int lines = 0;
			board.ForEachPrice(p => lines++);
			Assert.True(lines > 0);
		}

		[Fact]
		public void SavedWorkspaceReadsBackThroughTheWrapClasses()
		{
			var study = chart.FrameCtx.Study;
			// Saves the study under LastWorkspaceName, which is the XML read back next.
			study.CheckToSave();

			string xml = Settings.GetChartStudyContent(Settings.LastWorkspaceName);
			var wrap = new WrapFrame();
			wrap.ReadXmlDocument(xml);
			var frame = new BridgeFrame(wrap, chart.FrameCtx);
			Assert.Equal("601318", frame.Symbol);
			Assert.Equal("d", frame.CompType);
			Assert.Equal("1", frame.CompUnits);
			Assert.Equal(chart.FrameCtx.XRange.Left.ToString(), frame.LeftIndex);
			Assert.Equal(chart.FrameCtx.XRange.Right.ToString(), frame.RightIndex);

			// Reloading the study asks for history again: Sent grows from one to two, and the new
			// request holds the Day type as a ushort at byte 13 and 1 at byte 15, the period set
			// in the constructor.
			Assert.True(study.LoadStudy(Settings.LastWorkspaceName));
			byte[] request = transport.Sent.Last();
			Assert.Equal(2, transport.Sent.Count);
			Assert.Equal((ushort)HistoricDataSetType.Day, BitConverter.ToUInt16(request, 13));
			Assert.Equal(1, BitConverter.ToUInt16(request, 15));
		}

		[Fact]
		public void SymbolSearchMatchesTheInitialsOfAChineseName()
		{
			var stock = Globals.VarIDDict[StockId];
			stock.Init();

			// Initials from the start of the name and the leading digits of the code match; PA,
			// the initials of the name's last two characters, does not.
			Assert.True(stock.Match("ZGPA"));
			Assert.True(stock.Match("ZG"));
			Assert.True(stock.Match("6013"));
			Assert.False(stock.Match("PA"));
		}
	}
}
