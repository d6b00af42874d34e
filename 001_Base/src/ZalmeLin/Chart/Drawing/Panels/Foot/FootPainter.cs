/*
 * Paints the foot strip below the chart. TimePainter draws one tick and label for each delimiter
 * the frame context yields. FootContainer answers data, zoom, scroll and size events by
 * invalidating the plot. On paint, the model-updated pass draws the delimiters and a red frame,
 * and the viewport-updated pass draws the current time label at the crosshair while it is visible.
 */
using System;
using System.Collections.Generic;
using ZalmeLin.Chart.Controls;
using ZalmeLin.Chart.Drawing.Panels;
using ZalmeLin.Extensions;
using Base.DataSet.Historic;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;
using Base;
using OxyPlot;
using Base.Drawing.Calculus.Timeline;

namespace ZalmeLin.Chart.Drawing.Panels.Foot
{
    internal abstract class MiniChart :  ConsumerPanelAdapter
    {
        /// <summary>
        /// Supplies delimiters, the initialized state, crosshair state and the current time to the
        /// painters below.
        /// </summary>
        public Pages.Chart.FrameContext frameCtx;
        private List<ScreenPoint> screenPoint = new List<ScreenPoint>(300);




        public MiniChart(Pages.Chart.FrameContext context)
        {
            this.frameCtx = context;

            this.InitializeLineal();
            this.InitializeMountain();
        }
        private void InitializeLineal()
        {
            
        }

        private void InitializeMountain()
        {
       
        }
    }
    internal abstract class TimePainter: MiniChart
    {
        /// <summary>
        /// Tick height in pixels for each delimiter depth: depth 1 gets 5 and depth 5 gets 1, so
        /// deeper divisions draw shorter ticks; a Deep outside 1 to 5 indexes past the array and
        /// throws.
        /// </summary>
        private static int[] markHeight = new[] { 5, 4, 3, 2, 1 };
        /// <summary>
        /// Depth-2 labels use this grey and all other depths use the reddish brush below; tick
        /// lines always use this grey.
        /// </summary>
        private static OxyColor delimiterTextBrush = OxyColor.FromArgb(255, 111, 111, 111);
        private static OxyColor delimiterTextBrushMain = OxyColor.FromArgb(255, 255, 111, 111);
        public TimePainter(Pages.Chart.FrameContext frameCtx)
            : base(frameCtx)
        {

        }
        public void Draw(IRenderContext rc)
        {
            ScreenPoint top, bottom;
            top = new ScreenPoint();
            bottom = new ScreenPoint();

            this.frameCtx.ForEachDelimiter(ts =>
            {
                // Example: Deep 3 gives index 2 and height 3, so the tick runs from y 3 to y 0 at
                // OffsetX rounded to a whole pixel.
                int h = TimePainter.markHeight[ts.Deep - 1];
                top = new ScreenPoint((int)Math.Round(ts.OffsetX), h);
                bottom = new ScreenPoint(top.X, 0);
                if (ts.Deep == 2)
                {
                    rc.DrawText(top, ts.Label, TimePainter.delimiterTextBrush, null, 13);
                }
                else 
                {
                    rc.DrawText(top, ts.Label, TimePainter.delimiterTextBrushMain, null, 13);
                }
                
                // The label is anchored at the tick's lower end, so text and tick share the same
                // x.
                rc.DrawLine(new[] { top,bottom }, TimePainter.delimiterTextBrush);


            });
           
        }


    }
    /// <summary>
    /// Foot row painter; boardCtx is the master board context passed in by FootManager.
    /// </summary>
    internal class FootContainer : TimePainter
    {
        private ScrollPainter scrollPainter;
        private IBoardContext boardCtx;
        


        public FootContainer(ZalmeLin.Chart.Pages.Chart.FrameContext frameCtx, IBoardContext boardCtx)
            : base(frameCtx)
        {
            this.scrollPainter = new ScrollPainter(frameCtx);
            this.boardCtx = boardCtx;


        }
        protected override void OnHistoricDataSetCreated(Base.DataSet.Historic.HistoricModelInfo model)
        {
            this.draw(true);
        }
        protected override void OnHistoricDataSetUpdated(Base.DataSet.OperationInfo result)
        {
            // Only violation changes or appended items trigger a repaint; other updates leave the
            // foot as last painted.
            if (result.IsViolationChange || result.AppendCount > 0)
            {
                this.draw(true);
            }
        }

        protected override void OnLogicFrameScrolledHorizontal(IBoardContext bc)
        {
            base.OnLogicFrameScrolledHorizontal(bc);
            this.draw(false);
        }

        protected override void OnZoomLevelChanged()
        {
            this.draw(false);
        }

        protected override void OnMasterDimensionsChanged()
        {
            this.draw(true);
        }
        /// <summary>
        /// Every event handler of this class ends in this single invalidation without a data
        /// update.
        /// </summary>
        private void draw(bool drawChart)
        {
            base.InvalidatePlot(false);
        }


        /// <summary>
        /// DrawFlag is a bit set, and each section tests its own bit, so both sections can run in
        /// one call.
        /// </summary>
        protected override void Draw(IRenderContext rc, double widthParam, double heightParam, int DrawFlag)
        {
            if ((DrawFlag & DrawFlags.DRAW_MODEL_UPDATED) != 0)
            {
                // Delimiters are drawn only once the frame context reports it is initialized; the
                // red frame is drawn either way.
                if (this.frameCtx.IsInicialized)
                    this.Draw(rc);

                if ((DrawFlag & DrawFlags.DRAW_MODEL_UPDATED) != 0)
                {
                    // Subtracting 1 from width and height keeps the one-pixel red border inside
                    // the plot area.
                    OxyRect r = new OxyRect(0, 0, this.PlotArea.Width - 1, this.PlotArea.Height - 1);
                    rc.DrawRectangle(r, OxyColors.Transparent, OxyColors.Red, 1);

                }
            }
            if ((DrawFlag & DrawFlags.DRAW_VIEW_PORT_UPDATED) != 0)
            {
                if (this.frameCtx.isCrossVisible)
                {



                    DateTime dt = this.frameCtx.CurrentTime;
                    string s;
                    // Minute data shows the time of day and other data shows the date, both in the
                    // current culture's short format.
                    if (this.frameCtx.Proxy.IsMinute)
                        s = dt.ToShortTimeString();
                    else
                        s = dt.ToShortDateString();


                    // The text is measured at the same size 13 used to draw it, so the backing
                    // rectangle covers exactly the label area and hides the ticks under it.
                    OxySize textSize = rc.MeasureText(s, null, 13);
                    // x follows the crosshair; y 1 places the label just below the top edge.
                    ScreenPoint l = new ScreenPoint(frameCtx.CrossPoint.X, 1);
                    rc.DrawRectangle(new OxyRect(l, textSize) , OxyTheme.BackColor, OxyTheme.BackColor);
                    rc.DrawText(l, s, OxyColors.Gray, null, 13);


                }
            }
        }
    }
}
