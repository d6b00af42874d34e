/*
 * Tracks which span of records a chart shows, how wide the frame is and how record indices map to
 * screen x positions. Zoom gestures, scrolling, data loads, appends and inserts all end in
 * SetXRange. After that, the main HistoricContext and the FormulasManager recompute their vertical
 * amplitude, TimeScaleGenerator rebuilds the time axis, and an event tells listeners. The
 * constructor only builds the collaborators: RegisterHandlers must be called afterwards to wire
 * their events, and SetProxy must supply the data proxy before almost any member is used.
 * XRangeCount remembers the visible bar count outside IsMin mode, so reloads and live appends keep
 * the same zoom width.
 */
using Base;
using Base.DataSet;
using Base.DataSet.Formula;
using Base.DataSet.Historic;
using Base.Drawing.Calculus;
using Base.Drawing.Calculus.Timeline;
using Base.Drawing.Calculus.Zoom;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;
using Base.Services;
using Base.Util;
using ZalmeLin.Chart.Historic;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Workspace;

using OxyPlot;
using System;
using System.ComponentModel;
using System.Linq;

namespace ZalmeLin.Chart.Pages.Chart
{
    internal class FrameContext : IFrameContext
    {
        /// <summary>
        /// When true, CurrentItem reports the index picked by the crosshair; otherwise it follows
        /// the newest record.
        /// </summary>
        public bool isCrossVisible = false;
        public ScreenPoint CrossPoint = new ScreenPoint();
        public Object ActivePanel;
        private bool queriedMax = false;
        /// <summary>
        /// Bar count of the last range set outside IsMin mode; appends and reloads rebuild the
        /// window from it.
        /// </summary>
        private int XRangeCount;

        public override int CurrentItem
        {
            // With 100 records and no crosshair this yields 99; with no records it yields 0.
            get
            {
                if (isCrossVisible)
                    return _CurrentItem;
                if (Proxy.RecordCount > 0)
                    return Proxy.RecordCount - 1;
                return 0;
            }
            set
            {
                // Clamping happens in two steps: values past the end become the last index, and
                // anything still outside the range (negatives, or -1 from an empty proxy) becomes
                // 0.
                if (value >= Proxy.RecordCount)
                    value = Proxy.RecordCount - 1;

                if (value >= 0 && value < Proxy.RecordCount)
                    _CurrentItem = value;
                else
                    _CurrentItem = 0;
            }
        }
        int _CurrentItem;

        public override int RecordCount { get { return Proxy.RecordCount; } }

        double width = 0;
        public override double Width { get { return width; } }
        /// <summary>
        /// Nominal bar width in pixels, scaled by font size; MainHistoricLoaded divides Width by it
        /// to estimate how many bars fit.
        /// </summary>
        double defaultWidth = 5 * BaseModel.FontScale;

        /// <summary>
        /// Raised by SetMasterDimensions with an OxySize of the new width and height as sender.
        /// </summary>
        public event EventHandler MasterDimensionsChanged;

        public event EventHandler<ZoomEventArgs> ZoomLevelChanged;

        public event EventHandler TransformTypeChanged;

        public event EventHandler LogicFrameScrolledVertical;

        public event EventHandler LogicFrameScrolledHorizontal;

        public event EventHandler HistoricDataSetCreated;

        public event EventHandler HistoricDataSetUpdated;

        public event EventHandler<OxyPlot.OxyMouseEventArgs> CrossPointChanged;

        internal ZoomManager Zoom { get; private set; }

        public override BaseDataProxy Proxy { get; protected set; }

        internal override DataTransformer Transformer { get; set; }

        internal HorizontalRange XRange { get; private set; }

        public StockItem StockItem { get { return Study.StockItemUI; } }

        public HistoricContext Master { get; private set; } //Main context

        public TimeScaleGenerator TimeGenerator { get; private set; }

        public FormulasManager Formulas { get; private set; }

        public override bool IsResetPending { get; protected set; }

        internal override ThicknessData Margin { get; set; }

        public override double NetWidth { get { return width - (Margin.Left + Margin.Right); } }

        /// <summary>
        /// The int cast applies to Width before the integer division, so a width of 480 gives 10
        /// bars.
        /// </summary>
        public int MinVisibleCount { get { return (int)Width / 48; } }

        public bool IsInicialized { get { return Proxy != null && Proxy.IsValid && XRange.IsValid && Study.IsValidFrame; } }

        public ChartStudy Study { get; private set; }

        /// <summary>
        /// LoadMoreTime and SpanMore throttle LoadMore to at most one request per two seconds;
        /// because the stamp starts at construction, the first request can only go out two seconds
        /// later.
        /// </summary>
        DateTime LoadMoreTime = DateTime.Now;

        TimeSpan SpanMore = new TimeSpan(0, 0, 2);

        public override bool IsLastDataVisible { get { return Right >= Proxy.UpperBound; } }

        /// <summary>
        /// Left and Right clamp XRange to the real records, because UpperBar lets XRange.Right run
        /// past the last record to leave empty space at the right.
        /// </summary>
        public override int Left { get { return Math.Max(0, XRange.Left); } }

        public override int Right { get { return Math.Min(XRange.Right, Proxy.UpperBound); } }

        public HistoricRecord CurrentRecord { get { if (Proxy.RecordCount > 0 && CurrentItem < Proxy.RecordCount) return Proxy[CurrentItem]; return null; } }

        /// <summary>
        /// Falls back to the current clock time when CurrentItem is not a valid index, for example
        /// with an empty proxy.
        /// </summary>
        public DateTime CurrentTime { get { return (CurrentItem < Proxy.RecordCount) ? Proxy.GetDateTime(CurrentItem) : DateTime.Now; } }

        public double PreviousClose
        {
            get
            {
                // In IsMin mode the stock item's Close is used. Otherwise the code takes column 4
                // of the record before CurrentItem, or the open of the first record when
                // CurrentItem is 0.
                if (Proxy.IsMin)
                    return Study.StockItemUI.Close;
                if (Proxy.RecordCount > 0 && CurrentItem < Proxy.RecordCount)
                if (CurrentItem > 0)
                    return Proxy[CurrentItem - 1, 4];
                else
                    return Proxy[CurrentItem, (int)HistoricDataType.open];
                return 0;
            }
        }
        public double CurrentClose
        {
            get
            {
                if (Proxy.RecordCount > 0 && CurrentItem < Proxy.RecordCount)
                    return Proxy[CurrentItem, 4];
                return 0;
            }
        }

        public FrameContext(OxyThickness margin, ChartStudy study)
        {
            // The margin argument is not read; the frame always gets a font-scaled top margin of
            // 20 and zero on the other sides.
            Margin = new ThicknessData(0, 20 * BaseModel.FontScale, 0, 0);

            Study = study;
            Study.ActiveContext = this;

            IsResetPending = false;

            Zoom = new ZoomManager(Context.AppContext.ZoomLevel);

            Transformer = new DataTransformer();

            // XRange must exist before TimeScaleGenerator, HistoricContext and FormulasManager are
            // built, since each of them receives this context.
            XRange = new HorizontalRange();
            //Frame inicialization
            TimeGenerator = new TimeScaleGenerator(this);
            Master = new HistoricContext(this);

            Formulas = new FormulasManager(this);
        }

        /// <summary>
        /// Each call adds another subscription, so it should run once per instance, after
        /// construction.
        /// </summary>
        public void RegisterHandlers()
        {
            Transformer.PropertyChanged += transformer_PropertyChanged;
            Master.LogicFrameScrolledVertical += master_LogicFrameScrolledVertical;
            Zoom.ZoomValuedChanged += zoom_ZoomValueChanged;
            Formulas.LogicFrameScrolledVertical += formulas_LogicFrameScrolledVertical;
        }

        internal void SetProxy(BaseDataProxy proxy) { Proxy = proxy; }

        private void transformer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the data transform matters here, because it changes the plotted
            // values and so the vertical amplitude of the master and every formula.
            if (e.PropertyName.Equals(DataTransformer.PROPERTY_DATA_TRANSFORM))
            {
                Master.ComputeFrameAmplitude();
                Formulas.ComputeAmplitudeFormulas();
                TransformTypeChanged(sender, e);
            }
        }

        /// <summary>
        /// Vertical scrolls from the master and from the formulas are relayed through the same
        /// LogicFrameScrolledVertical event.
        /// </summary>
        private void master_LogicFrameScrolledVertical(object sender, EventArgs e)
        {
            if (LogicFrameScrolledVertical != null)
                LogicFrameScrolledVertical(sender, e);
        }

        private void formulas_LogicFrameScrolledVertical(object sender, EventArgs e)
        {
            if (LogicFrameScrolledVertical != null)
                LogicFrameScrolledVertical(sender, e);
        }

        private void SetXRange(int left, int right)
        {
            XRange.SetRange(left, right);
            // In IsMin mode the range is dictated by the exchange session, so it must not
            // overwrite the remembered user bar count.
            if (!IsMin)
                XRangeCount = XRange.Count;
        }

        private void zoom_ZoomValueChanged(object sender, ZoomEventArgs e)
        {
            ZoomInfo zvl = e.Info;
            // Only user-driven zooms are written back to the study, as an invariant-culture
            // string.
            if (zvl.IsUserAction)
                Study.ActiveZoomLevel = InvariantUtility.ToString(zvl.Value);
            SetXRange(zvl.Left, zvl.Right);
            Master.ComputeFrameAmplitude();
            Formulas.ComputeAmplitudeFormulas();
            //notify
            generateTimeline();
            if (ZoomLevelChanged != null)
                ZoomLevelChanged(Zoom, e);
        }

        internal void SetHorizontalRange(int left, int right, bool isLastVisible)
        {
            // An endpoint past the data falls back to the current one. With UpperBound 99, a
            // request of 120..150 keeps the present window; isLastVisible then pins the right edge
            // to the last record.
            if (left > Proxy.UpperBound)
                left = XRange.Left;
            if (right > Proxy.UpperBound)
                right = XRange.Right;
            if (isLastVisible)
                right = Proxy.UpperBound;
            SetXRange(left, right);
            Master.ComputeFrameAmplitude();
            Formulas.ComputeAmplitudeFormulas();
            //notify
            generateTimeline();
            if (LogicFrameScrolledHorizontal != null)
                LogicFrameScrolledHorizontal(Master, EventArgs.Empty);
        }

        private void setZoomLevel(ZoomInfo zi)
        {
            // The zoom manager decides whether the requested window is applied.
            runSetZoomLevel(zi);
        }

        private void runSetZoomLevel(object state)
        {
            Zoom.CheckSetZoomValue(state as ZoomInfo);
        }

        public ZoomInfo GetZoomInfo()
        {
            return new ZoomInfo()
            {
                Length = Proxy.RecordCount,
                Left = XRange.Left,
                Right = XRange.Right,
                Modify = ZoomModifyType.None
            };
        }

        /// <summary>
        /// sx is the scale factor of a gesture measured against infoStart, and delta is the new bar
        /// span. For example, a 100-bar span with sx 2 gives delta 50, which zooms in.
        /// </summary>
        public void SetZoomByScale(double sx, ZoomInfo infoStart)
        {
            //compute delta
            int minval = Math.Max(UpperBar, MinVisibleCount);
            // minval is the outer limit for the right edge: UpperBar, or MinVisibleCount if that
            // is larger.
            double total = (double)infoStart.Right - (double)infoStart.Left;
            int delta = (int)(total / sx);
            // When zooming out, the code refuses if the span already exceeds minval. It caps delta
            // at minval and gives up if the cap leaves no growth.
            if (delta > total)
            {
                if (total > minval)
                    return;
                if (delta > minval)
                    delta = minval;
                if (delta <= total)
                    return;
            }
            else if (delta < total)
            {
                // When zooming in, it refuses below MinVisibleCount and floors delta there, giving
                // up if the floor leaves no shrink.
                if (total < MinVisibleCount)
                    return;
                if (delta < MinVisibleCount)
                    delta = MinVisibleCount;
                if (delta >= total)
                    return;
            }
            ZoomInfo zi = new ZoomInfo();
            zi.Length = Proxy.RecordCount;
            // Abandons the gesture if the data set has shrunk to half or less of its size when the
            // gesture started, or if it started empty.
            if (zi.Length <= infoStart.Length / 2 || infoStart.Length == 0)
                return;
            //compute left/right
            bool isLastVisible = XRange.Right > Proxy.UpperBound;
            int left = XRange.Left;
            int right = XRange.Left + delta;
            // When the newest data was on screen, the right edge stays anchored at minval and the
            // window grows or shrinks leftwards.
            if (isLastVisible && right < minval)
            {
                right = minval;
                left = right - delta;
            }
            // Pulls a window that overshoots minval back. For example, with UpperBar 203, left 180
            // and delta 50, the window 180..230 shifts by min(180, 27) to 153..203.
            if (right > minval && left > 0)
            {
                int shift = Math.Min(left, right - minval);
                left -= shift;
                right -= shift;
            }
            zi.Left = Math.Max(0, left);
            zi.Right = right;
            zi.Modify = ZoomModifyType.FromWheel;
            // Zooming out against the oldest record asks the proxy for earlier history.
            if (zi.Left == 0 && sx < 1)
                LoadMore();
            setZoomLevel(zi);
        }

        internal void MainHistoricFailed(ExceptionEventArgs e)
        {
            Study.IsBusy = false;
        }

        internal void MainHistoricUpdated(OperationInfo result)
        {
            // Updates with no records are ignored entirely, and no event is raised.
            if (result.Count > 0)
            {
                if (IsLastDataVisible || result.AppendCount > 0 || result.InsertCount > 0)
                {
                    //update max & mins
                    if (result.LocalMax > Master.Top || result.LocalMin < Master.Bottom)
                        result.IsViolationChange = true;

                    if (result.AppendCount > 0)
                    {
                        if (!IsMin)
                        {
                            // A range that was never valid is opened over all records.
                            if (!XRange.IsValid)
                            {
                                SetXRange(0, Proxy.UpperBound);
                                result.IsViolationChange = true;
                            }
                            //right update
                            if (XRange.Right >= (Proxy.UpperBound - result.AppendCount) &&
                                XRange.Right <= Proxy.UpperBound)
                            {
                                SetXRange(UpperBar - XRangeCount, UpperBar);
                                result.IsViolationChange = true;
                            }
                            generateTimeline();
                        }
                    }
                    else if (result.InsertCount > 0)
                    {
                        if (!XRange.IsValid)
                        {
                            SetXRange(0, Proxy.UpperBound);
                        }
                        else
                        {
                            // The window shifts by InsertCount to stay on the same records, then
                            // backs off by mdc, a quarter of the smaller of InsertCount and the
                            // visible count. For example, 0..60 with 100 inserted gives mdc 15 and
                            // 85..145.
                            int mdc = Math.Min(result.InsertCount, XRange.Count) / 4;
                            if (!IsLastDataVisible)
                                SetXRange(XRange.Left + result.InsertCount - mdc, XRange.Right + result.InsertCount - mdc);
                            else
                                SetXRange(XRange.Left + result.InsertCount - mdc, UpperBar);
                        }
                        result.IsViolationChange = true;

                        generateTimeline();
                    }
                }
                //updates
                if (result.IsViolationChange)
                    Master.ComputeFrameAmplitude();
                // Set after the amplitude step, so appends are reported to listeners as a
                // violation change even when no recompute ran.
                if (result.AppendCount > 0)
                    result.IsViolationChange = true;
                fireHistoricDataSetUpdated(result);
            }
        }

        internal void MainHistoricLoaded(HistoricDataProxy proxy, DataSetModelInfo model)
        {
            //detect
            int ableToPaint = proxy.RecordCount + 3;

            int wi = (int)(Width / defaultWidth);
            if (!IsMin)
            {
                // A remembered width overrides the estimate: a smaller one is used as is, and a
                // larger one is capped at 512.
                if (XRangeCount > 0)
                {
                    if (XRangeCount < wi)
                        wi = XRangeCount;
                    else
                        wi = Math.Min(XRangeCount, 512);
                }
            }
            if (wi > ableToPaint)
                ableToPaint = wi;
            // The default window is the last wi bars. For example, 300 records and wi 100 give
            // 203..303.
            int pdw = ableToPaint - wi;
            int pup = ableToPaint;
            // In IsMin mode the window spans the exchange session from index 0 to its TotalCount,
            // and a context reset is forced.
            if (IsMin)
            {
                pdw = 0;
                StockItem si = Study.StockItemUI;
                ExchangeInfo ei = Globals.ExchDict[si.exchange2];
                if (ei != null)
                    pup = ei.TotalCount;
                IsResetPending = true;
            }

            if (IsResetPending)
            {
                IsResetPending = false;
                Master.ResetContext(); //tradetype, open, high, low, close, volume, amount
                Formulas.ResetContextFormulas();
            }
            else if (XRange.IsValid)
            {
                // After a reload, the existing window is clamped to the new data. If it collapses
                // to one point (for example 400..500 with 200 records gives 203..203), its left
                // edge moves back by wi, not below 0.
                pdw = Math.Min(ableToPaint, XRange.Left);
                pup = Math.Min(ableToPaint, XRange.Right);
                if (pdw == pup && XRange.Count > 1) //reset
                {
                    pdw -= wi;
                    pdw = Math.Max(pdw, 0);
                }
            }
            SetXRange(pdw, pup);

            if (proxy.RecordCount > 0 && XRange.IsValid)
            {
                Master.ComputeFrameAmplitude();
                generateTimeline();
            }

            fireHistoricDataSetCreated(model); //throw event
        }

        private void fireHistoricDataSetCreated(object state)
        {
            if (HistoricDataSetCreated != null)
                HistoricDataSetCreated(state, EventArgs.Empty);
        }

        private void fireHistoricDataSetUpdated(object state)
        {
            if (HistoricDataSetUpdated != null)
                HistoricDataSetUpdated(state, EventArgs.Empty);
        }

        public int UpperBar
        {
            get
            {
                // Outside IsMin mode the code allows at least 3 empty bars after the data, or as
                // many as fit in 64 font-scaled pixels. For example, an 8-pixel bar allows 8 extra
                // bars.
                if (IsMin)
                    return Proxy.UpperBound;
                //preven extra bars
                return Proxy.RecordCount + Math.Max(3, (int)(64 * BaseModel.FontScale / XWidth()));
            }
        }

        public int runMoveBars(int BarsToMove)
        {
            // Returns the number of bars actually scrolled. Positive values move right, but not
            // past UpperBar.
            if (Proxy.RecordCount <= 0)
                return 0;
            if (BarsToMove > 0f)
            {
                int uperBarCount = UpperBar;
                if (XRange.Right >= uperBarCount)
                    return 0;
                int delta = uperBarCount - XRange.Right;
                BarsToMove = Math.Min(delta, BarsToMove);
                XRange.Scroll(BarsToMove);
            }
            if (BarsToMove < 0f)
            {
                // At the left edge, it requests older data instead of scrolling and reports 0.
                if (XRange.Left <= 0)
                {
                    LoadMore();
                    return 0;
                }
                // Clamps so the left edge stops at 0. For example, Left 5 with -20 moves only -5.
                if (XRange.Left + BarsToMove < 0) // descresc
                    BarsToMove = -XRange.Left;
                XRange.Scroll(BarsToMove);
            }
            //notify
            Master.ComputeFrameAmplitude();
            Formulas.ComputeAmplitudeFormulas();
            generateTimeline();
            LogicFrameScrolledHorizontal(Master, EventArgs.Empty);
            return BarsToMove;
        }

        public override void SetMasterDimensions(double width, double height)
        {
            // Size is always stored, but the timeline and the event wait until there is data, a
            // valid range, no download and no pending reset.
            Master.Height = height;
            this.width = width;
            if (Proxy.RecordCount > 0 && XRange.IsValid && !Proxy.IsDownloadInProgress && !IsResetPending)
            {
                generateTimeline();
                MasterDimensionsChanged(new OxySize((int)this.width, (int)height), EventArgs.Empty);
            }
        }

        internal double CalculateTotalBoardsHeight()
        {
            double height = Master.Height;
            return height + Formulas.CalculateTotalBoardsHeight();
        }

        private void generateTimeline()
        {
            // Uses the clamped Left and Right, so empty bars past the data get no time marks.
            if (XRange.Count > 0)
                TimeGenerator.Generate(Left, Right);
        }

        private void LoadMore()
        {
            if (DateTime.Now - LoadMoreTime > SpanMore)
            {
                LoadMoreTime = DateTime.Now;
                (Proxy as HistoricDataProxy).LoadMore();
            }
        }

        /// <summary>
        /// The reset flag is OR-ed in, so a pending reset from an earlier query survives a later
        /// non-reset query. The study stays busy unless the proxy refuses the query.
        /// </summary>
        internal bool StartQuery(HistoricModelInfo model, bool isReset = true)
        {
            this.queriedMax = false;
            IsResetPending |= isReset;
            Study.IsBusy = true;
            if (!(Proxy as HistoricDataProxy).StartQuery(model))
            {
                Study.IsBusy = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The formula and slave-board members below forward to the FormulasManager.
        /// </summary>
        public override void DestroyFormula(object id)
        {
            Formulas.DestroyFormula(id);
        }

        public override void StartUpdatingFormulaDataSet(object id)
        {
            Formulas.StartUpdatingFormulaDataSet(id);
        }

        public void CreateAutoFormulaDataSet(FormulaModelInfo model)
        {
            Formulas.CreateAutoFormulaDataSet(model);
        }

        public override IBoardContext GetSlave(object id)
        {
            return Formulas.GetSlave(id);
        }

        public override IBoardContext GetFormula(object id) { return Formulas.GetFormula(id); }

        public void SetDataTransform(TransformType tt)
        {
            Transformer.DataTransform = tt;
        }

        //x screen
        public override double Fx(int x)
        {
            // Returns the bar centre. With Margin.Left 0, NetWidth 500 and 100 bars, xw is 5, and
            // index Left+2 maps to 2.5 + 10 = 12.5.
            double xw = XWidth();
            return Margin.Left + xw / 2 + xw * (x - XRange.Left);
        }

        public override int InverseFx(double fx)
        {
            // Inverts Fx by flooring, so 12.5 maps back to Left+2.
            return (int)Math.Floor(XRange.Left + ((fx - Margin.Left) / (NetWidth / (XRange.Count))));
        }

        public override double HalfXWidth() { return XWidth() / 2; }

        //x width width / count
        public double XWidth()
        {
            // An empty range yields a width of 1 rather than dividing by zero.
            if (XRange.Count > 0)
                return NetWidth / XRange.Count;
            return 1.0;
        }

        public override bool IsMin { get { if (Proxy == null) { return false; } else { return Proxy.IsMin; } } }

        public override double Close
        {
            get
            {
                // Uses the stock item's Close when it is positive, otherwise the first record's
                // open, otherwise 0.
                StockItem si = Study.StockItemUI;
                if (si.Close > 0)
                    return si.Close;
                if (RecordCount > 0)
                    return (Proxy as HistoricDataProxy).HistoricSet.open[0];
                return 0;
            }
        }

        public override void ForEachRecord(int left, int right, Action<IComparable> action)
        {
            // Holds the proxy's lock while iterating, so the walk is serialized with other code
            // that locks the same proxy.
            lock (Proxy)
            {
                Proxy.ForEachRecord(left, right, action);
            }
        }

        public void ForEachDelimiter(Action<TimeDelimiter> action)
        {
            // Locks the generator so a walk over the delimiters is serialized with other code that
            // locks it.
            lock (TimeGenerator)
            {
                TimeGenerator.ForEach(action);
            }
        }

        public void firePointerMoved(object sender, OxyMouseEventArgs e)
        {
            if (CrossPointChanged != null)
                CrossPointChanged(sender, e);
        }
    }
}
