/*
 * Keeps a chart frame's saved state in a WrapFrame tree and drives how the frame loads. Globals on
 * the frame, such as zoom and the visible index range, are read and written through string
 * properties. Parameters on the main board's main dataset are handled the same way. WriteXml
 * copies the live FrameContext view range into the globals before serializing. RecreateWrap
 * rebuilds the tree from the context's formulas. LoadFrame starts a query, then walks boards and
 * datasets in Id order, one step per FormulaDataSetCreated or FormulaDataSetFailed event, until
 * FrameLoaded is raised; the currentBoard and currentDataset fields are the cursor for that walk.
 */
using ZalmeLin.Chart.Pages.Chart;
using System;
using Base;
using Base.Context;
using Base.DataSet;
using Base.Util;
using Base.Xml;
using Base.DataSet.Historic;
using Base.DataSet.Formula;

namespace ZalmeLin.Chart.Bridge
{
	internal class BridgeFrame : BridgeBase, IDisposable
	{
		/// <summary>
		/// Cursor of the loading walk: LoadFrame sets it and ContinueLoading advances it. A null
		/// dataset means the current board's first dataset is next.
		/// </summary>
		private BridgeBoard currentBoard;
		private BridgeDataset currentDataset;

		/// <summary>
		/// Raised when ContinueLoading finds no dataset or board left, after the formula event
		/// handlers have been removed.
		/// </summary>
		internal event EventHandler FrameLoaded;

		private ZalmeLin.Chart.Pages.Chart.FrameContext frameCtx;

		internal string ZoomLevel
		{
			set { setGlobalValue("ZoomLevel", value); }
		}

		/// <summary>
		/// Read back from the globals that WriteXml fills from the context's view range.
		/// </summary>
		internal string LeftIndex
		{
			get { return getGlobalValue("LeftIndex"); }
		}

		internal string RightIndex
		{
			get { return getGlobalValue("RightIndex"); }
		}

		internal string IsLastDataVisible
		{
			get { return getGlobalValue("IsLastDataVisible"); }
		}

		/// <summary>
		/// The parameter properties from here on read and write the main board's main dataset, so
		/// they need IsValid to be true.
		/// </summary>
		internal string Symbol
		{
			get { return getParameterValue("Symbol"); }
			set { setParameterValue("Symbol", value); }
		}

		internal string CompType
		{
			get { return getParameterValue("CompType"); }
			set { setParameterValue("CompType", value); }
		}

		internal string CompUnits
		{
			get { return getParameterValue("CompUnits"); }
			set { setParameterValue("CompUnits", value); }
		}

		internal string ChartLayout
		{
			get { return getParameterValue("ChartLayout"); }
			set { setParameterValue("ChartLayout", value); }
		}

		internal string StartDate
		{
			get { return getParameterValue("StartDate"); }
			set { setParameterValue("StartDate", value); }
		}

		internal string EndDate
		{
			get { return getParameterValue("EndDate"); }
			set { setParameterValue("EndDate", value); }
		}

		internal string BarsToLoad
		{
			get { return getParameterValue("BarsToLoad"); }
			set { setParameterValue("BarsToLoad", value); }
		}

		internal string QueryMode
		{
			get { return getParameterValue("QueryMode"); }
			set { setParameterValue("QueryMode", value); }
		}

		/// <summary>
		/// Builds a new wrapper around the first board on every access, so it follows Wrapping
		/// after RecreateWrap replaces it. It throws when there are no boards.
		/// </summary>
		private BridgeBoard mainBoard
		{
			get { return new BridgeBoard(((WrapFrame)Wrapping).Boards.Items[0]); }
		}

		private BridgeGlobals vars
		{
			get { return new BridgeGlobals(((WrapFrame)Wrapping).Vars); }
		}

		/// <summary>
		/// When false, mainBoard and the parameter properties cannot be used and LoadFrame does
		/// nothing.
		/// </summary>
		internal bool IsValid
		{
			get { return ((WrapFrame)Wrapping).Boards.Items.Count > 0; }
		}

		public BridgeFrame(WrapFrame wrap, ZalmeLin.Chart.Pages.Chart.FrameContext context)
			: base(wrap)
		{
			this.frameCtx = context;
		}

		private string getGlobalValue(string name)
		{
			return this.vars[name];
		}

		/// <summary>
		/// Writes only when the stored value is empty or differs ignoring case. With 'abc' stored,
		/// setting 'ABC' keeps 'abc', while setting 'abd' replaces it. A missing global is created
		/// by the BridgeGlobals indexer.
		/// </summary>
		private void setGlobalValue(string name, string value)
		{
			string s = getGlobalValue(name);
			if (string.IsNullOrEmpty(s) || !s.Equals(value, StringComparison.OrdinalIgnoreCase))
				this.vars[name] = value;
		}

		private string getParameterValue(string name)
		{
			return mainBoard.MainDataset.GetParameterValue(name);
		}

		/// <summary>
		/// Applies the same write rule as setGlobalValue to the main dataset's parameters.
		/// </summary>
		private void setParameterValue(string name, string value)
		{
			string s = getParameterValue(name);
			if (string.IsNullOrEmpty(s) || !s.Equals(value, StringComparison.OrdinalIgnoreCase))
				this.mainBoard.MainDataset.SetParameterValue(name, value);
		}

		/// <summary>
		/// Copies the view range and last-data flag from the context first, so the XML holds the
		/// current scroll position rather than the one from the previous save.
		/// </summary>
		internal string WriteXml()
		{
			this.vars["LeftIndex"] = this.frameCtx.XRange.Left.ToString();
			this.vars["RightIndex"] = this.frameCtx.XRange.Right.ToString();
			this.vars["IsLastDataVisible"] = this.frameCtx.IsLastDataVisible.ToString();

			return XmlUtility.WriteXmlDocument(this.Wrapping).ToString();
		}

		/// <summary>
		/// Builds a frame with the ZoomLevel global and one main board (Id 0) holding one dataset
		/// (Id 0, board 0). Without a previous frame, the parameters come from the application
		/// defaults and the board takes the full height. With one, the previous main dataset's
		/// parameters are carried over and the height ratio is the master's share of all boards.
		/// </summary>
		private static WrapFrame createDefaultWrap(WrapFrame previous, FrameContext context)
		{
			WrapFrame ww = new WrapFrame();
			ww.CreateGlobal("ZoomLevel", InvariantUtility.ToString(context.Zoom.ZoomLevel));

			WrapBoard wb = new WrapBoard(0);
			wb.HeightRatio = 1;
			WrapDataset wd = new WrapDataset(0, 0);
			wb.Datasets.Items.Add(wd);
			ww.Boards.Items.Add(wb);

			if (previous == null)
			{
				wd.CreateParameter("Symbol", AppContext.SymbolCode);
				wd.CreateParameter("CompUnits", Convert.ToString(AppContext.CompUnits));
				wd.CreateParameter("CompType", AppContext.CompType);
				wd.CreateParameter("BarsToLoad", Convert.ToString(Settings.HistoricSize));
				wd.CreateParameter("ChartLayout", Convert.ToString(AppContext.ChartLayout));
			}
			else
			{
				// Take the rest of the heights
				wb.HeightRatio = context.Master.Height / context.CalculateTotalBoardsHeight();

				//...but in any case copy the main dataset parameters
				wd.Parameters.Items.Clear();
				WrapBoard previousMainBoard = previous.Boards.Items[0];
				WrapDataset previousMainDataset = previousMainBoard.Datasets.Items[0];
				foreach (WrapParameter parameter in previousMainDataset.Parameters.Items)
					wd.Parameters.Items.Add(parameter);
			}
			return ww;
		}

		internal static BridgeFrame CreateDefault(FrameContext context)
		{
			return new BridgeFrame(createDefaultWrap(null, context), context);
		}

		internal void RecreateWrap()
		{
			lock (Mutex)
			{
				// Builds from the current Wrapping so the main dataset parameters survive the
				// rebuild.
				WrapFrame ww = createDefaultWrap((WrapFrame)Wrapping, this.frameCtx);

				// Slave formulas become extra datasets on the main board, numbered from 1 because
				// the main dataset is 0; two slaves get Ids 1 and 2.
				int count = 1;

				this.frameCtx.Formulas.ForEachSlave((x) =>
					{
						var fs = x as Base.Drawing.Context.FormulaContext;

						var wd = new WrapDataset(count++, 0);
						addParameters(wd, fs.Formula);
						addColors(wd, fs.Formula);
						ww.Boards.Items[0].Datasets.Items.Add(wd);
					});

				// Board ids start at 1 since 0 is the main board; the dataset is given its own
				// board's id, e.g. the first formula board gets id 1 and its dataset
				// board id 1.
				count = 0;
				int boardId = 1;

				this.frameCtx.Formulas.ForEachFormula((x) =>
					{
						var fc = x as Base.Drawing.Context.FormulaContext;

						var wb = new WrapBoard(boardId++);
						wb.Geometries.GeometriesWriter = fc.GeometriesFragment;
						// Each formula board's height ratio is its own height over the total
						// height of all boards.
						wb.HeightRatio = fc.Height / frameCtx.CalculateTotalBoardsHeight();

						var wd = new WrapDataset(count++, wb.Id);
						addParameters(wd, fc.Formula);
						addColors(wd, fc.Formula);
						wb.Datasets.Items.Add(wd);

						ww.Boards.Items.Add(wb);
					});

				// Wrapping is replaced before the main board's geometries writer is set, because
				// mainBoard reads Wrapping and must resolve to the new main board.
				Wrapping = ww;
				mainBoard.GeometriesWriter = this.frameCtx.Master.GeometriesFragment;
			}
		}

		/// <summary>
		/// Stores each formula input as a parameter, with its default value converted to a string.
		/// </summary>
		private static void addParameters(WrapDataset wd, FormulaDataSet fb)
		{
			foreach (FormulaInputItem fii in fb.CurrentParameters)
				wd.CreateParameter(fii.Name, Convert.ToString(fii.Default));
		}

		private static void addColors(WrapDataset wd, FormulaDataSet fb)
		{
			foreach (FormulaOutputItem foi in fb.CurrentColors)
				wd.CreateColor(foi.Name, foi.Stroke);
		}

		/// <summary>
		/// Moves the cursor one step: to the next dataset on the current board, otherwise to the
		/// next board (recursing with a null dataset so that board's first dataset is taken),
		/// otherwise loading ends. Example: main board 0 holds datasets 0 and 1, and formula board
		/// 1 holds dataset 0. From (0,0) it goes to (0,1), then to (1,0), then finishes.
		/// </summary>
		internal void ContinueLoading()
		{
			BridgeDataset next = getNextDataset(currentBoard, currentDataset);
			if (next != null)
			{
				currentDataset = next;
				loadDataset(next, this.frameCtx);
				return;
			}

			BridgeBoard nextBoard = getNextBoard(this.currentBoard);
			if (nextBoard != null)
			{
				this.currentBoard = nextBoard;
				this.currentDataset = null;
				ContinueLoading();
				return;
			}

			// Hook off
			this.frameCtx.Formulas.FormulaDataSetCreated -= context_FormulaDataSetCreated;
			this.frameCtx.Formulas.FormulaDataSetFailed -= context_FormulaDataSetFailed;

			// The handlers were removed just above, so formula events arriving after this point no
			// longer move the cursor.
			FrameLoaded.Invoke(this, EventArgs.Empty);
		}

		private static void loadDataset(BridgeDataset bd, FrameContext context)
		{
		}

		/// <summary>
		/// Returns the first board in list order whose Id is greater than the current one, or null.
		/// It relies on boards being stored in ascending Id order, which is how RecreateWrap adds
		/// them.
		/// </summary>
		private BridgeBoard getNextBoard(BridgeBoard curBoard)
		{
			WrapFrame wfs = (WrapFrame)this.Wrapping;
			WrapBoard curWb = (WrapBoard)curBoard.Wrapping;
			foreach (var wb in wfs.Boards.Items)
				if (wb.Id > curWb.Id)
					return new BridgeBoard(wb);
			return null;
		}

		/// <summary>
		/// A null current dataset yields the board's first dataset, so the board must have at least
		/// one. Otherwise it returns the first dataset with a greater Id, or null.
		/// </summary>
		private static BridgeDataset getNextDataset(BridgeBoard curBoard, BridgeDataset curDataset)
		{
			WrapBoard wb = (WrapBoard)curBoard.Wrapping;

			if (curDataset == null)
				return new BridgeDataset(wb.Datasets.Items[0]);

			WrapDataset curWd = (WrapDataset)curDataset.Wrapping;
			foreach (var wd in wb.Datasets.Items)
				if (wd.Id > curWd.Id)
					return new BridgeDataset(wd);

			return null;
		}

		/// <summary>
		/// Sets the cursor to the main dataset, destroys the existing formulas, starts the query
		/// and then subscribes. From then on, the formula events drive the rest of the walk.
		/// </summary>
		internal void LoadFrame(HistoricModelInfo model)
		{
			if (IsValid)
			{
				// Load the main dataset first (due to need to check it for first)
				this.currentBoard = mainBoard;
				this.currentDataset = mainBoard.MainDataset;

				this.frameCtx.Formulas.DestroyFormulas();

				this.frameCtx.StartQuery(model, true);

				// Hook in
				this.frameCtx.Formulas.FormulaDataSetCreated += context_FormulaDataSetCreated;
				this.frameCtx.Formulas.FormulaDataSetFailed += context_FormulaDataSetFailed;
			}
		}

		/// <summary>
		/// A failed formula still advances the walk, so one failure does not stop the remaining
		/// datasets from loading.
		/// </summary>
		void context_FormulaDataSetFailed(object sender, EventArgs e)
		{
			ContinueLoading();
		}

		void context_FormulaDataSetCreated(object sender, EventArgs e)
		{
			ContinueLoading();
		}

		/// <summary>
		/// Returns the geometries XML of the first board with the given Id, or null when no board
		/// matches.
		/// </summary>
		internal string GetGeometriesXml(int boardId)
		{
			string result = null;
			foreach (WrapBoard wb in ((WrapFrame)this.Wrapping).Boards.Items)
				if (wb.Id == boardId)
				{
					result = wb.Geometries.GeometriesXml;
					break;
				}
			return result;
		}

		#region IDisposable Members

		/// <summary>
		/// Removes the formula handlers so a frame disposed during loading stops advancing its
		/// cursor.
		/// </summary>
		public void Dispose()
		{
			this.frameCtx.Formulas.FormulaDataSetCreated -= context_FormulaDataSetCreated;
			this.frameCtx.Formulas.FormulaDataSetFailed -= context_FormulaDataSetFailed;
		}

		#endregion
		private static int instancesCount = 0;
		/// <summary>
		/// Each instance takes the next value of the static counter, starting at 1.
		/// </summary>
		private int instanceId = ++instancesCount;
	}
}
