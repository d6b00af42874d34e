/*
 * Keeps one chart workspace: the active frame, and while a saved study is being read, a separate
 * loading frame. Stored XML goes through a WrapFrame into a BridgeFrame and its query is checked;
 * the frame then loads and raises FrameLoaded, which makes it active, applies its horizontal
 * range, sets the state to Loaded and raises ChartStudyLoaded. Symbol and compression changes
 * build query info from the current frame and pass it to ActiveContext.StartQuery.
 * HistoricDataSetCreated then writes the query back into the active frame, or resumes the loading
 * frame while a load is running. Saving writes the active frame's XML under a symbol_comptype key
 * and records that key as the last workspace.
 */
using System;
using Base.Context;
using Base.DataSet;
using Base.DataSet.Historic;
using Base.Services.Query;
using Base.Util;
using Base.Xml;
using ZalmeLin.Chart.Bridge;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Pages.Models;
using BaseDataSetType = Base.DataSet.HistoricDataSetType;

namespace ZalmeLin.Chart.Workspace
{
	/// <summary>
	/// Event payload that carries a single flag; ChartStudy uses it to report whether it is busy.
	/// </summary>
	internal class BoolEventArgs : EventArgs
	{
		internal BoolEventArgs(bool value)
		{
			this.Value = value;
		}

		public bool Value
		{
			get;
			private set;
		}
	}

    internal class ChartStudy
    {
        public event EventHandler ChartStudyLoaded;

        /// <summary>
        /// This is a public delegate field, not an event, so assigning it with = replaces any
        /// handler already attached.
        /// </summary>
        public EventHandler<BoolEventArgs> BusyStateChanged;

        /// <summary>
        /// Write-only and not stored: each assignment raises BusyStateChanged with a null sender
        /// and the new value.
        /// </summary>
        public bool IsBusy
        {
            set
            {
                if (this.BusyStateChanged != null)
                {
                    this.BusyStateChanged(null, new BoolEventArgs(value));
                }
            }
        }

        public bool IsValidFrame => this.activeFrame != null && this.activeFrame.IsValid;

        /// <summary>
        /// Falls back to the application-wide compression units while no frame is active.
        /// </summary>
        public int ActiveCompUnits => (this.activeFrame == null) ? AppContext.CompUnits : this.activeFrame.CompUnits.ToInt32();

        /// <summary>
        /// Dereferences activeFrame, so a frame must already exist when this is set.
        /// </summary>
        public string ActiveChartLayout
        {
            set
            {
                this.activeFrame.ChartLayout = value;
            }
        }

        public string ActiveZoomLevel
        {
            set
            {
                this.activeFrame.ZoomLevel = value;
            }
        }
        
        /// <summary>
        /// The state field starts at its default value until the first load, so a study that was
        /// never loaded can still be saved once a symbol is set; a study in the middle of loading
        /// is not saved.
        /// </summary>
        public void CheckToSave()
        {
            if (this.StockItemUI != null && (this.state == ChartStudyState.Loaded || this.state == default(ChartStudyState)))
            {
                this.saveStudy();
            }
        }

        /// <summary>
        /// Frame precedence is active, then loading; only when both are null is a default frame
        /// created, and it becomes the active frame.
        /// </summary>
        internal HistoricModelInfo CreateHistoricModelInfo(bool forceByRecordCount = false)
        {
            if (this.activeFrame == null && this.loadingFrame == null)
            {
                this.activeFrame = BridgeFrame.CreateDefault(this.ActiveContext);
            }
            if (this.activeFrame != null)
            {
                return this.CreateHistoricModelInfo(this.activeFrame, forceByRecordCount);
            }
            return this.CreateHistoricModelInfo(this.loadingFrame, forceByRecordCount);
        }

        /// <summary>
        /// Example: a frame with QueryMode "bydaterange" and force false parses ignoring case and
        /// copies StartDate and EndDate but not BarsToLoad. With force true the mode is
        /// ByRecordCount and only BarsToLoad is copied. Any other mode copies neither.
        /// </summary>
        internal HistoricModelInfo CreateHistoricModelInfo(BridgeFrame frame, bool forceByRecordCount = false)
        {
            HistoricModelInfo historicModelInfo;

            historicModelInfo = new HistoricModelInfo(AppContext.IsFixedSize);
            historicModelInfo.Layout = HistoricUtil.ParseChartLayout(frame.ChartLayout);
            HistoricQueryInfo historicQueryInfo = new HistoricQueryInfo();
            historicQueryInfo.stockItem = this.StockItemUI; 

            historicModelInfo.QueryInfo = historicQueryInfo;
            historicQueryInfo.CompUnits = frame.CompUnits.ToInt32();
            historicQueryInfo.MMDataType = frame.CompType;
            LocalQueryMode queryMode = LocalQueryMode.ByRecordCount;
            if (!forceByRecordCount && frame.QueryMode != null)
            {
                // Enum.Parse throws ArgumentException for a name that matches no LocalQueryMode
                // member.
                queryMode = (LocalQueryMode)Enum.Parse(typeof(LocalQueryMode), frame.QueryMode, true);
            }
            historicQueryInfo.QueryMode = queryMode;
            if (queryMode != LocalQueryMode.ByRecordCount)
            {
                if (queryMode == LocalQueryMode.ByDateRange)
                {
                    historicQueryInfo.StartDate = frame.StartDate.ToDateTime();
                    historicQueryInfo.EndDate = frame.EndDate.ToDateTime();
                }
            }
            else
            {
                historicQueryInfo.BarsToLoad = frame.BarsToLoad.ToInt32();
            }

            return historicModelInfo;
        }

        /// <summary>
        /// While a load is in progress nothing is saved. Without an initialized context the last
        /// XML passed in is saved instead of freshly written frame XML, but only when an active
        /// frame exists to supply the key.
        /// </summary>
        private void saveStudy()
        {
            if (this.state != ChartStudyState.Loading)
            {
                string text = this.passedXml;
                if (this.activeFrame != null && this.ActiveContext.IsInicialized)
                {
                    this.activeFrame.RecreateWrap();
                    text = this.activeFrame.WriteXml();
                }
                if (!string.IsNullOrEmpty(text) && this.activeFrame != null)
                {
                    // Example: Symbol "ABC" and CompType "D" give the key "ABC_D", so each symbol
                    // and compression pair keeps its own stored study.
                    string name = this.activeFrame.Symbol + "_" + this.activeFrame.CompType;
                    Settings.LastWorkspaceName = name;
                    Settings.SetChartStudyContent(name, text);
                }
            }
        }

        /// <summary>
        /// A true result only means stored content was found and passed on; loadStudyContents can
        /// still abort without reporting it.
        /// </summary>
        public bool LoadStudy(string name)
        {
            string chartStudyContent = Settings.GetChartStudyContent(name);
            if (!string.IsNullOrEmpty(chartStudyContent))
            {
                this.loadStudyContents(chartStudyContent);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A load that is still running is unhooked and disposed first, so a late FrameLoaded from
        /// the old frame cannot replace the newer one.
        /// </summary>
        private void loadStudyContents(string xmlContent)
        {
            if (this.state == ChartStudyState.Loading && this.loadingFrame != null)
            {
                this.loadingFrame.FrameLoaded -= this.frame_FrameLoaded;
                this.loadingFrame.Dispose();
            }
            // Stored before parsing, so even XML that fails to parse becomes the fallback text for
            // saveStudy.
            this.passedXml = xmlContent;
            WrapFrame wrapFrame = new WrapFrame();
            try
            {
                // On a parse error the method returns and leaves the current active frame and
                // state unchanged.
                wrapFrame.ReadXmlDocument(xmlContent);
            }
            catch (Exception)
            {
                return;
            }
            BridgeFrame bridgeFrame = new BridgeFrame(wrapFrame, this.ActiveContext);
            HistoricModelInfo historicModelInfo = this.CreateHistoricModelInfo(bridgeFrame, false);
            HistoricQueryInfo historicQueryInfo = historicModelInfo.QueryInfo as HistoricQueryInfo;
            // A candidate frame without a stock code, with an Undefined or Tick data type, or with
            // fewer than one compression unit is disposed, and the current frame stays.
            if (historicQueryInfo.stockItem == null || string.IsNullOrEmpty(historicQueryInfo.stockItem.Code))
            {
                bridgeFrame.Dispose();
                return;
            }
            switch (historicQueryInfo.DataType)
            {
                case BaseDataSetType.Undefined:
                case BaseDataSetType.Tick:
                    bridgeFrame.Dispose();
                    return;
            }
            if (historicQueryInfo.CompUnits < 1)
            {
                bridgeFrame.Dispose();
                return;
            }
            // The interval may be adjusted here, so in date-range mode the adjusted dates are
            // written back to the frame as invariant strings.
            historicQueryInfo.AdjustQueryInterval();
            if (historicQueryInfo.QueryMode == LocalQueryMode.ByDateRange)
            {
                bridgeFrame.StartDate = InvariantUtility.ToString(historicQueryInfo.StartDate);
                bridgeFrame.EndDate = InvariantUtility.ToString(historicQueryInfo.EndDate);
            }
            // The old active frame is released only after the candidate passes every check;
            // GC.Collect then forces a collection.
            if (this.activeFrame != null)
            {
                this.activeFrame.FrameLoaded -= this.frame_FrameLoaded;
                this.activeFrame.Dispose();
                this.activeFrame = null;
                GC.Collect();
            }
            // State and loadingFrame are set and the handler attached before LoadFrame, so a
            // data-set-created callback during the load sees Loading and resumes this frame, and a
            // FrameLoaded raised during LoadFrame is not missed.
            this.state = ChartStudyState.Loading;
            this.loadingFrame = bridgeFrame;
            bridgeFrame.FrameLoaded += this.frame_FrameLoaded;
            bridgeFrame.LoadFrame(historicModelInfo);

        }

        /// <summary>
        /// The sender becomes the active frame; loadingFrame is not cleared here.
        /// </summary>
        private void frame_FrameLoaded(object sender, EventArgs e)
        {
            this.activeFrame = (sender as BridgeFrame);
            string leftIndex = this.activeFrame.LeftIndex;
            string rightIndex = this.activeFrame.RightIndex;
            int left = leftIndex.ToInt32();
            int right = rightIndex.ToInt32();
            bool lastDataVisible = this.activeFrame.IsLastDataVisible.ToBoolean();
            this.ActiveContext.SetHorizontalRange(left, right, lastDataVisible);
            this.state = ChartStudyState.Loaded;
            this.fireWorkspaceLoaded();
        }

        private void fireWorkspaceLoaded()
        {
            if (this.ChartStudyLoaded != null)
            {
                this.ChartStudyLoaded(null, EventArgs.Empty);
            }
        }

        public string GetGeometriesXml(int idFrame, int idBoard)
        {
            return this.activeFrame.GetGeometriesXml(idBoard);
        }

        /// <summary>
        /// While a study is loading, this only lets the loading frame continue. Otherwise the query
        /// that produced the data is copied back into the active frame. A query mode other than
        /// record count or date range returns before IsBusy is cleared.
        /// </summary>
        public void HistoricDataSetCreated(HistoricModelInfo model)
        {
            if (this.state == ChartStudyState.Loading)
            {
                this.loadingFrame.ContinueLoading();
                return;
            }
            HistoricQueryInfo historicQueryInfo = model.QueryInfo as HistoricQueryInfo;
            this.activeFrame.Symbol = historicQueryInfo.stockItem.Code;
            this.activeFrame.CompUnits = historicQueryInfo.CompUnits.ToString();
            this.activeFrame.CompType = historicQueryInfo.MMDataType;
            this.activeFrame.QueryMode = historicQueryInfo.QueryMode.ToString();
            LocalQueryMode queryMode = historicQueryInfo.QueryMode;
            if (queryMode != LocalQueryMode.ByRecordCount)
            {
                if (queryMode != LocalQueryMode.ByDateRange)
                {
                    return;
                }

                this.activeFrame.StartDate = InvariantUtility.ToString(historicQueryInfo.StartDate);
                this.activeFrame.EndDate = InvariantUtility.ToString(historicQueryInfo.EndDate);
            }
            else
            {
                this.activeFrame.BarsToLoad = historicQueryInfo.BarsToLoad.ToString();
            }
            this.IsBusy = false;

        }

        /// <summary>
        /// The item is stored first because CreateHistoricModelInfo reads StockItemUI. A null code
        /// stops after storing it. The query is forced to record-count mode.
        /// </summary>
        public void SetSymbol(StockItem Item)
        {
            this.StockItemUI = Item;
            if (Item.Code == null)
            {
                return;
            }
            HistoricModelInfo model_info = this.CreateHistoricModelInfo(true);
            HistoricQueryInfo hqi = model_info.QueryInfo as HistoricQueryInfo;
            ActiveContext.StartQuery(model_info, true);
        }

        /// <summary>
        /// Starts from a record-count query built from the frame, then replaces its data type and
        /// compression units with the period's values.
        /// </summary>
        public void SetCompTypeAndUnits(ChartPeriodBase period)
        {
            string key = this.StockItemUI.Code + "_" + Base.DataSet.Historic.HistoricQueryInfo.ConvertDataTypeToMM(period.Type);
            HistoricModelInfo historicModelInfo = this.CreateHistoricModelInfo(true);
            HistoricQueryInfo historicQueryInfo = historicModelInfo.QueryInfo as HistoricQueryInfo;
            historicQueryInfo.DataType = period.Type;
            historicQueryInfo.CompUnits = period.Period;

            ActiveContext.StartQuery(historicModelInfo, true);
        }

        /// <summary>
        /// Example: with the frame at 5 units, a request for 1 lowers the units and calls
        /// AdjustQueryInterval, while a request for 10 starts the query unadjusted. A request equal
        /// to ActiveCompUnits does nothing.
        /// </summary>
        public void SetCompUnits(int units)
        {
            if (units == this.ActiveCompUnits)
            {
                return;
            }
            HistoricModelInfo historicModelInfo = this.CreateHistoricModelInfo(false);
            HistoricQueryInfo historicQueryInfo = historicModelInfo.QueryInfo as HistoricQueryInfo;
            bool unitsDecreased = units < historicQueryInfo.CompUnits;
            historicQueryInfo.CompUnits = units;
            if (unitsDecreased)
            {
                historicQueryInfo.AdjustQueryInterval();
            }

            ActiveContext.StartQuery(historicModelInfo, true);
        }

        /// <summary>
        /// Loading from loadStudyContents until FrameLoaded, then Loaded.
        /// </summary>
        private ChartStudyState state;

        private BridgeFrame activeFrame;

        private BridgeFrame loadingFrame;

        /// <summary>
        /// Last XML passed to loadStudyContents; saveStudy falls back to it.
        /// </summary>
        private string passedXml;

        public FrameContext ActiveContext { get; set; }

        public StockItem StockItemUI { get; set; }
    }
}
