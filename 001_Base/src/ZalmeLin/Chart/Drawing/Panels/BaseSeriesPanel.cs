/*
 * Serves as the abstract base for a zoomable chart pane that turns touch input into selection,
 * panning, pinch zoom, a long-press crosshair and tap targets, and that redraws and notifies the
 * board when the frame scrolls, resizes or zooms or its historic data changes. The constructor
 * wires three DeviceTransformer instances that map between screen coordinates and values: prices
 * through the board context's Fy pair, times through the frame's record index and the proxy's date
 * lookup, and an identity mapping. A press snapshots the frame's zoom info and resets the gesture
 * accumulators that later move events read, so a press must come before the moves. Drawing layers
 * the outline and grid, then the base painter's output, then the crosshair.
 */
using System;
using System.Linq;
using System.Xml;

using ZalmeLin.Chart.Drawing.Planes;
using ZalmeLin.Chart.Drawing.Paths;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Pages.Models;

using OxyPlot;

using Base.Board.Core;
using Base.Board.Device;
using Base.Drawing.Calculus.Zoom;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;
using Base.DataSet;
using Base.DataSet.Formula;
using Base.DataSet.Historic;
using Base.Maths.Kernel;
using Base.Util;
using Base.Xml;
using Base.Context;
using Base.Context.Consumers;
using Base.App.Commands;

namespace ZalmeLin.Chart.Drawing.Panels
{
    /// <summary>
    /// This class for a series of objects defines the time series object for zoomable pane
    /// </summary>
    abstract class BaseSeriesPanel : DataPainter, IXmlFragment, IStudyConsumer, IFormulaConsumer, IMathService, IExternalProvider
    {

        /// <summary>
        /// Paints the grid under the series; built from the same frame and board contexts as the
        /// panel.
        /// </summary>
        private GridPainter gridPainter;

        protected IBoardContext BoardCtx { get; private set; }
        protected FrameContext FrameCtx { get; private set; }

        /// <summary>
        /// One pen shared by every panel for the crosshair's vertical line.
        /// </summary>
        public static OxyPen pen = new OxyPen(OxyPlot.OxyColors.Gray);

        /// <summary>
        /// Write-only: assignment goes through setSelectedPanel, so the previously selected panel
        /// is told it lost selection.
        /// </summary>
        public static BaseSeriesPanel SelectedPanel
        {
            set { setSelectedPanel(value); }
        }

        /// <summary>
        /// Converts between a price and a vertical device coordinate.
        /// </summary>
        private DeviceTransformer txPrice = new DeviceTransformer();
        /// <summary>
        /// Converts between DateTime ticks and a horizontal device coordinate by way of record
        /// indexes.
        /// </summary>
        private DeviceTransformer txDateTime = new DeviceTransformer();
        /// <summary>
        /// Passes values through unchanged in both directions.
        /// </summary>
        private DeviceTransformer txDefault = new DeviceTransformer();

        static BaseSeriesPanel selectedPanel;

        internal BaseSeriesPanel(FrameContext frameCtx, IBoardContext boardCtx)
        {
            handleTouchdown = true;

            FrameCtx = frameCtx;
            BoardCtx = boardCtx;
            boardCtx.GeometriesFragment = this;

            gridPainter = new GridPainter(frameCtx, boardCtx);

            
            // Each transformer raises one event per direction, and each handler below fills
            // TransformerEventArgs.Transformed from Value.
            txDateTime.FireDeviceToValue += new EventHandler<TransformerEventArgs>(TxDateTimeFireDeviceToValue);
            txDateTime.FireValueToDevice += new EventHandler<TransformerEventArgs>(TxDateTimeFireValueToDevice);
            txPrice.FireDeviceToValue += new EventHandler<TransformerEventArgs>(TxPriceFireDeviceToValue);
            txPrice.FireValueToDevice += new EventHandler<TransformerEventArgs>(TxPriceFireValueToDevice);
            txDefault.FireDeviceToValue += new EventHandler<TransformerEventArgs>(TxDefaultDeviceToValue);
            txDefault.FireValueToDevice += new EventHandler<TransformerEventArgs>(TxDefaultValueToDevice);

            // SelectionChanged is a static event, so every constructed panel hears every selection
            // change.
            SelectionManager.SelectionChanged += new EventHandler(OnManagerSelectionChanged);

            TouchStarted += new EventHandler<OxyTouchEventArgs>(this_PointerPressed);
            TouchCompleted += new EventHandler<OxyTouchEventArgs>(this_PointerReleased);
            TouchDelta += new EventHandler<OxyTouchEventArgs>(this_PointerMoved);
            LongPress += new EventHandler<OxyTouchEventArgs>(BaseSeriesPanel_LongPress);
        }

        /// <summary>
        /// The old panel is deselected only when it differs from the new one, so assigning the same
        /// panel again marks it selected again without deselecting it first.
        /// </summary>
        private static void setSelectedPanel(BaseSeriesPanel value)
        {
            if (selectedPanel != null && selectedPanel != value)
            {
                selectedPanel.onSelectedPanel(false);
            }
            selectedPanel = value;
            value.onSelectedPanel(true);
        }

        private void onSelectedPanel(bool isSelected)
        {
        }

        #region Pane behaviours

        #region Price Transformer
        private void TxPriceFireDeviceToValue(object sender, TransformerEventArgs e)
        {
            e.Transformed = BoardCtx.InverseFy(e.Value);
        }

        private void TxPriceFireValueToDevice(object sender, TransformerEventArgs e)
        {
            e.Transformed = BoardCtx.Fy(e.Value);
        }
        #endregion

        #region DateTime Transformer

        /// <summary>
        /// A NaN input returns without setting Transformed. The coordinate becomes a record index.
        /// An index before the first record or past UpperBound is first tried as a virtual time
        /// from the proxy, and a nonzero result is used directly. Otherwise the record's own
        /// DateTime ticks are used when the index is not past UpperBound. An index past UpperBound
        /// with zero virtual time leaves Transformed unset.
        /// </summary>
        private void TxDateTimeFireDeviceToValue(object sender, TransformerEventArgs e)
        {
            if (Double.IsNaN(e.Value)) return;
            long virtualNum = 0;
            int index = FrameCtx.InverseFx(e.Value);

            if (index < 0 || index > FrameCtx.Proxy.UpperBound)
            {
                virtualNum = FrameCtx.Proxy.CalcVirtualTime(index);
            }
            if (virtualNum != 0)
            {
                e.Transformed = virtualNum;
            }
            else
            {
                if (index <= FrameCtx.Proxy.UpperBound)
                {
                    e.Transformed = FrameCtx.Proxy.GetDateTime(index).Ticks;
                }
            }
        }

        /// <summary>
        /// Negative or NaN values leave Transformed unset. The ticks become a time_t key for
        /// FindKey, and a negative result means no record has that time, so the proxy extrapolates
        /// a virtual index instead. Fx then turns the index into the device X.
        /// </summary>
        private void TxDateTimeFireValueToDevice(object sender, TransformerEventArgs e)
        {
            if ((e.Value < 0) || Double.IsNaN(e.Value)) return;
            DateTime dt = new DateTime((long)e.Value);
            int bsId = FrameCtx.Proxy.FindKey(StockItem.DateTimeToTime_t(dt));
            if (bsId < 0)
            {
                bsId = (int)FrameCtx.Proxy.CalcVirtualIndex(dt);
            }
            e.Transformed = FrameCtx.Fx(bsId);
        }
        #endregion

        #region Default Transformer

        private void TxDefaultValueToDevice(object sender, TransformerEventArgs e)
        {
            e.Transformed = e.Value;
        }

        private void TxDefaultDeviceToValue(object sender, TransformerEventArgs e)
        {
            e.Transformed = e.Value;
        }
        #endregion

        /// <summary>
        /// Zoom state captured when a press starts; pinch steps scale from it, not from the zoom
        /// reached partway through the gesture.
        /// </summary>
        public ZoomInfo info;

        private ScreenPoint pressedPoint;
        /// <summary>
        /// When OnFormulaSelect is set, a press in the top-left box (24 by 96 units at FontScale 1)
        /// goes only to that handler, so no gesture state is reset and no selection command runs.
        /// Any other press resets the accumulators that this_PointerMoved reads and makes this the
        /// selected panel. It executes a select-object command only when the board is valid and no
        /// download is running.
        /// </summary>
        void this_PointerPressed(object sender, OxyMouseEventArgs e)
        {
            if (OnFormulaSelect != null)
            {
                if (e.Position.Y < OxyPlot.BaseModel.FontScale * 24)
                {
                    if (e.Position.X < OxyPlot.BaseModel.FontScale * 24 * 4)
                    {
                        OnFormulaSelect(this, EventArgs.Empty);
                        return;
                    }
                }
            }

            info = FrameCtx.GetZoomInfo();
            // Zeroed so the first drag step is measured from the press position.
            lastDelta = 0;

            pressedPoint = e.Position;
            lastZoom = new ScreenVector(1, 1);
            lastMove = new ScreenVector(0, 0);

            SelectedPanel = this;

            if (BoardCtx.IsValid && (!FrameCtx.Proxy.IsDownloadInProgress))
            {
                CmdSelectObject cmd = new CmdSelectObject(Main.GlobalRelayer.SharedCmdAction);
                cmd.Execute(this, new object[] { this, this });
            }
            e.Handled = true;
        }

        /// <summary>
        /// Whole-bar offset already applied during the current gesture.
        /// </summary>
        private int lastDelta;
        /// <summary>
        /// Releasing always hides the crosshair and clears forceTouch, then fires pointer-moved so
        /// listeners see the hidden cross. A tap qualifies if it moved less than 10 units (scaled
        /// by FontScale) from the press and lands in the top three slots of the right-hand strip,
        /// 40 × FontScale wide. It raises OnFavoriteClick with the slot number: at FontScale 1, a
        /// tap at Y = 95 gives slot 2, since 95 / 40 truncates to 2.
        /// </summary>
        void this_PointerReleased(object sender, OxyMouseEventArgs e)
        {
             forceTouch = false;
            FrameCtx.isCrossVisible = false;
            FrameCtx.firePointerMoved(this, e);
            if ((OnFavoriteClick != null))
            {
                double height = 40 * OxyPlot.BaseModel.FontScale;
                if ((e.Position - pressedPoint).Length / OxyPlot.BaseModel.FontScale < 2 * 5)
                {
                    if (e.Position.X > PlotArea.Width - height)
                    {

                        if (e.Position.Y < height * 3)
                        {
                            OnFavoriteClick(this, (int)(e.Position.Y / height));
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Product of all pinch scale steps since the press; starts at 1.
        /// </summary>
        private ScreenVector lastZoom;

        /// <summary>
        /// Sum of all drag translations since the press; starts at zero.
        /// </summary>
        private ScreenVector lastMove;
        /// <summary>
        /// While the crosshair is shown, moves only reposition it. Otherwise, unless the frame is
        /// minimized, a pinch step other than 1 multiplies into lastZoom and is applied to the
        /// press-time zoom snapshot: steps of 1.1 then 1.2 give a scale of 1.32. A drag accumulates
        /// into lastMove and is converted to whole bars by dividing by XWidth, truncating and
        /// negating. With XWidth 10 and lastMove.X 25 the offset is -2; if -1 was applied before,
        /// only the difference -1 goes to runMoveBars.
        /// </summary>
        void this_PointerMoved(object sender, OxyMouseEventArgs e)
        {
            if (FrameCtx.isCrossVisible)
            {
                UpdateCross(e);
                return;
            }
                
            if (!FrameCtx.IsMin)
            {
                OxyTouchEventArgs tr = e as OxyTouchEventArgs;
                if (tr.DeltaScale.X != 0)
                {
                    if (tr.DeltaScale.X != 1)
                    {
                        lastZoom = new ScreenVector(lastZoom.X * tr.DeltaScale.X, lastZoom.Y * tr.DeltaScale.Y);
                        double zoom = lastZoom.X;
                        if (zoom < 0) zoom = -zoom;
                        FrameCtx.SetZoomByScale(lastZoom.X, info);

                        return;
                    }
                }
                if (tr.DeltaTranslation.X != 0)
                {
                    lastMove += tr.DeltaTranslation;
                    int delta = -(int)(lastMove.X / FrameCtx.XWidth());
                    if (lastDelta != delta)
                    {
                        FrameCtx.runMoveBars(delta - lastDelta);
                        lastDelta = delta;
                    }
                }
            }
        }
        
        /// <summary>
        /// Raised on a press inside the top-left formula label area.
        /// </summary>
        public EventHandler OnFormulaSelect;

        /// <summary>
        /// Raised with the zero-based slot index of a tap in the top-right strip.
        /// </summary>
        public EventHandler<int> OnFavoriteClick;


        #endregion

        /// <summary>
        /// Occurs when time series workspace is loaded from file
        /// </summary>
        protected abstract void OnWorkspaceLoaded(object sender, EventArgs e);

        /// <summary>
        /// information calculation and display
        /// </summary>
        protected abstract void OnUpdateSummary(OxyPlot.IRenderContext rc);

        protected virtual void OnFormulaDataSetCreated(FormulaModelInfo model) { }

        protected virtual void OnFormulaDataSetDestroyed(object id) { }

        protected virtual void OnFormulaDataSetUpdated(object id, EventArgs e) { }

        protected override void OnHistoricDataSetCreated(HistoricModelInfo model)
        {
            /* Ignore */
        }

        /// <summary>
        /// A violation change forces a full redraw; other updates only invalidate the plot.
        /// Appended records also notify the board of a horizontal scroll.
        /// </summary>
        protected override void OnHistoricDataSetUpdated(OperationInfo result)
        {
            if (result.IsViolationChange)
            {
                DrawAll();
            }
            else
            {
                InvalidatePlot(true);
            }
            if (result.AppendCount > 0)
            {
                NotifyBoard(HostEventType.DataScrolledHorizontal);
            }
        }

        /// <summary>
        /// These frame-change handlers are sealed so every subclass redraws fully and reports the
        /// matching HostEventType. The notification runs while holding the board context's monitor.
        /// </summary>
        protected sealed override void OnLogicFrameScrolledVertical(IBoardContext bc)
        {
            DrawAll();
            lock (this.BoardCtx)
            {
                NotifyBoard(HostEventType.DataScrolledVertical);
            }
        }

        protected sealed override void OnLogicFrameScrolledHorizontal(IBoardContext bc)
        {
            DrawAll();

            lock (this.BoardCtx)
            {
                NotifyBoard(HostEventType.DataScrolledHorizontal);
            }

        }

        protected sealed override void OnMasterDimensionsChanged()
        {
            DrawAll();
            lock (this.BoardCtx)
            {
                NotifyBoard(HostEventType.DataContainerResized);
            }
        }

        protected sealed override void OnZoomLevelChanged()
        {
            DrawAll();
            lock (this.BoardCtx)
            {
                NotifyBoard(HostEventType.DataZoomChanged);
            }
        }

        protected sealed override void OnTransformTypeChanged()
        {
            DrawAll();
            lock (this.BoardCtx)
            {

                NotifyBoard(HostEventType.DataTransformChanged);
            }
        }

        /// <summary>
        /// Moves the crosshair and sets the frame's current item to the record index under its X,
        /// then forwards the move to the frame's listeners.
        /// </summary>
        private void UpdateCross(OxyMouseEventArgs e)
        {
            FrameCtx.CrossPoint = e.Position;

            FrameCtx.CurrentItem = FrameCtx.InverseFx(FrameCtx.CrossPoint.X);
            FrameCtx.firePointerMoved(this, e);
        }

        /// <summary>
        /// A long press shows the crosshair only if it is hidden and makes this panel the frame's
        /// active panel. Later moves then drag the cross instead of panning.
        /// </summary>
        private void BaseSeriesPanel_LongPress(object sender, OxyTouchEventArgs e)
        {
            forceTouch = true;
            if (!FrameCtx.isCrossVisible)
            {
                FrameCtx.isCrossVisible = true;
                FrameCtx.ActivePanel = this;
                UpdateCross(e);
            }
        }

        public override void OnKeyDown(object sender, OxyKeyEventArgs e)
        {

            switch (e.Key)
            {
                default: break;
            }

        }

        /// <summary>
        /// Posts a SelectObject command carrying this panel and the manager's current selection.
        /// </summary>
        protected void OnManagerSelectionChanged(object sender, EventArgs e)
        {
            Main.GlobalRelayer.PostCommand(this, "SelectObject", new object[] { this, SelectionManager.Selected });
        }

        protected void NotifyBoard(HostEventType e) {
            HostEventArgs hea = new HostEventArgs(e, FrameCtx.Proxy.HasChangedSymbol);
        }

        #region IXmlFragment Members

        public void ReadXml(string xml)
        {
            using (XmlReader reader = XmlUtility.CreateFragmentReader(xml))
            {
            }
        }

        public void WriteXml(XmlWriter writer)
        {
        }

        #endregion

        #region utilities

        /// <summary>
        /// True only for a non-null result that touched exactly one record, updated it, and carried
        /// no violation change; null gives false.
        /// </summary>
        protected static bool IsUpdateLastOnly(OperationInfo result)
        {
            return result != null && result.Count == 1 && result.UpdatedCount == 1 && !result.IsViolationChange;
        }
        #endregion

        #region IStudyConsumer Members

        /// <summary>
        /// _IsProcessingWorkspaceLoaded is true only while OnWorkspaceLoaded runs for this load.
        /// </summary>
        public void StudyLoaded(object sender, EventArgs e)
        {
            _IsProcessingWorkspaceLoaded = true;
            OnWorkspaceLoaded(sender, e);
            _IsProcessingWorkspaceLoaded = false;
        }

        private bool _IsProcessingWorkspaceLoaded;

        #endregion

        #region IFormulaConsumer Members

        /// <summary>
        /// Each IFormulaConsumer call forwards to its protected virtual hook, which does nothing
        /// unless a subclass overrides it.
        /// </summary>
        public void FormulaDataSetCreated(FormulaModelInfo model)
        {
            OnFormulaDataSetCreated(model);
        }

        public void FormulaDataSetUpdated(object id, EventArgs e)
        {
            OnFormulaDataSetUpdated(id, e);
        }

        public void FormulaDataSetDestroyed(object id)
        {
            OnFormulaDataSetDestroyed(id);
        }

        #endregion

        #region drawing methods
        /// <summary>
        /// With DRAW_MODEL_UPDATED set, the plot area's red outline and the grid are painted before
        /// the base painter, so the series draw over them. Nothing after the base draw runs until
        /// the frame is initialized and has records.
        /// </summary>
        protected override void Draw(OxyPlot.IRenderContext rc, double width, double height, int DrawFlag)
        {
            if ((DrawFlag & DrawFlags.DRAW_MODEL_UPDATED) != 0)
            {

                rc.DrawRectangle(PlotArea, OxyColors.Transparent, OxyColors.Red);
                // draw outlines of plots into background
                gridPainter.Draw(rc, width, height, DrawFlag);
            }


            base.Draw(rc, width, height, DrawFlag);
            if (!FrameCtx.IsInicialized
                || (FrameCtx.Proxy.RecordCount <= 0))
            {
                return;
            }

            // draw the crosshair
            if ((DrawFlag & DrawFlags.DRAW_VIEW_PORT_UPDATED)!=0)
            {
                // The crosshair is drawn only on view-port updates, and only when its X lies
                // inside the plot area's width.
                if (FrameCtx.isCrossVisible)
                {
                    var crossPoint = FrameCtx.CrossPoint;
                    if (crossPoint.X < PlotArea.Width)
                    {
                        rc.DrawLine(crossPoint.X, 0, crossPoint.X, height, pen);
                    }
                }
            }
       }

        #endregion
    }
}
