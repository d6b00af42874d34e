/*
 * Starts a MACD pane on a fresh chart before any history has arrived, then delivers 300 daily bars
 * through the transport shared with ChartEngineTests and checks that the pane's formula was
 * calculated over all of them. Setup follows ChartEngineTests' constructor, except that Sent is
 * not cleared and no creation flag is watched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Base.Context;
using Base.Context.Storage;
using Base.DataSet;
using Base.DataSet.Formula;
using Base.DataSet.Historic;
using Base.Drawing.Context;
using Base.Services.Socket;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Common;
using ZalmeLin.Controls;
using Xunit;
using AppContext = Base.Context.AppContext;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The chart page as the phone opens it: its indicator panes start when first laid out, before
	/// the history reply is in.
	/// </summary>
	[Collection("Statics")]
	public class ChartFormulaStartTests
	{
		[Fact]
		public void FormulaStartedBeforeTheHistoryArrivesIsCalculatedWhenItLoads()
		{
			AppContext.Initialize(new Dictionary<string, object>());
			WindowsStoreStorage.Dict = new Dictionary<string, object>();
			Settings.storage = new WindowsStoreStorage();
			// The same static transport instance, so the reply below is raised on the connection
			// this chart opens.
			SocketHub._socketFactory = ChartEngineTests.transport;
			GlobalRelayer.Relayer = new ChartEngineTests.InlineDispatcher();
			StockItemBase.CanUpdate = true;
			Globals.ExchDict[0] = new ExchangeInfo();
			var stock = new StockItem { ID = 7, Code = "601318", Name = "中国平安", Dec = 2, exchange2 = 0 };
			// ID 7 matches the StockId that HistoryReply writes into each reply.
			Globals.VarIDDict[7] = stock;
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
			var chart = new ChartControlModel();
			chart.Loaded();
			chart.FrameCtx.Study.StockItemUI = stock;
			chart.FrameCtx.Study.SetCompTypeAndUnits(new ChartPeriodBase(HistoricDataSetType.Day, 1));
			chart.FrameCtx.SetMasterDimensions(1000, 600);
			// The pane is created, sized and started while the proxy still holds no records.
			chart.CreateAutoFormulaDataSet(model);
			var board = (FormulaContext)chart.FrameCtx.GetFormula(model);
			board.Height = 200;
			chart.FrameCtx.StartUpdatingFormulaDataSet(model);

			// Only now do the bars arrive; the checks show the started formula ran when they
			// loaded and covers all 300 records.
			ChartEngineTests.transport.Deliver(ChartEngineTests.HistoryReply(300));

			Assert.True(board.CanDrawFormula);
			Assert.Equal(300, board.Formula.RecordCount);
		}
	}
}
