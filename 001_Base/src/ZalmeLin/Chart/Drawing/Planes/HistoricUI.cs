/*
 * Draws the frame's historic price records as a line, a filled mountain, candlesticks or OHLC
 * bars, with Mountain as the default. OnDraw walks the visible records with ForEachRecord,
 * advancing X by one slot width per record and collecting points and rectangles into rising and
 * falling lists. It then draws each list in one batch. The line and mountain layouts take their
 * stroke from FormulaUI's shared colour index and advance it. As in FormulaUI, a pass draws either
 * the visible range minus its last record or, when OnlyLast is set, just the tail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;

using Base.DataSet.Historic;
using Base.Drawing.Context;
using Base.Board.Device;
using ZalmeLin.Chart.Pages.Chart;


namespace ZalmeLin.Chart.Drawing.Planes
{
    class HistoricUI : PlaneUI
    {
        public HistoricLayout layOut;
        /// <summary>
        /// Pixels taken off each side of a slot so neighbouring candles keep a gap.
        /// </summary>
        private int CandleMargin = 2;

        /// <summary>
        /// build a drawing for a particular type of candle and style
        /// </summary>
        /// <param name="frameContext">frame context the drawing belongs to</param>
        internal HistoricUI(IFrameContext frameContext)
            : base(frameContext)
        {
            SetLayout(HistoricLayout.Mountain);
        }
        
        internal void SetLayout(HistoricLayout layout)
        {
            layOut = layout;
        }

        protected override void OnDraw(OxyPlot.IRenderContext rc, IFrameContext iframeCtx, IBoardContext context, bool OnlyLast)
        {
            FrameContext frameCtx = (FrameContext) iframeCtx;
            if (frameCtx.Proxy.RecordCount < 1)
                return;

            // Half a candle's width, never below 1: a HalfXWidth of 6 gives 4, making FullX 8.
            int halfX = (int)Math.Max((frameCtx.HalfXWidth() - CandleMargin), 1);

            int k1 = frameCtx.Left;

            // calc next positions
            // x and y are start positions
            double x = frameCtx.Fx(k1);
            // Slot width in device units, taken from the spacing of two adjacent records.
            double width = frameCtx.Fx(k1 + 1) - x;
            int FullX = halfX * 2;
            List<OxyRect> upRectList = new List<OxyRect>();
            List<OxyRect> downRectList = new List<OxyRect>();
            List<ScreenPoint> upList = new List<ScreenPoint>();
            List<ScreenPoint> downList = new List<ScreenPoint>();

            k1 = frameCtx.Left;
            k1 = Math.Max(0, k1);
            int k2 = frameCtx.Right;
            k2 = Math.Max(k1, k2);

            // Candles and OHLC bars redraw only the last record; line and mountain start one
            // record earlier so the last segment connects to its neighbour.
            if (OnlyLast)
            {
                if ((layOut == HistoricLayout.Candle) || (layOut == HistoricLayout.Ohlc))
                {
                    k1 = k2;
                }
                else
                {
                    if (k1 < k2)
                        k1 = k2 - 1;
                }
                // With Left -2, k1 0 and slot width 10, x moves 20 units right.
                x += (k1 - frameCtx.Left) * width;
            }
            else
            {
                if (frameCtx.IsLastDataVisible)
                {
                    k2--;
                }
                // Moves the starting x from the Left slot to the first drawn record.
                x += (k1 - frameCtx.Left) * width;
            }

            if (k1 > k2)
            {
                return;
            }

            frameCtx.ForEachRecord(k1, k2, delegate(IComparable cc)
            {
                HistoricRecord record = (HistoricRecord)cc;

                // Close is mapped for every layout; line and mountain use only this value.
                double c = context.Fy(record.Close);

                switch (layOut)
                {
                    case HistoricLayout.Lineal:
                    case HistoricLayout.Mountain:
                        upList.Add(new ScreenPoint(x, c));
                        break;
                    default:
            
                        double ol = context.Fy(record.Open);
                        double ch = context.Fy(record.High);
                        double cl = context.Fy(record.Low);

                        // Each OHLC record adds three segments: high to low, a close tick to the
                        // right and an open tick to the left. Records with Open < Close go to the
                        // up list; all others go to the down list.
                        if (layOut == HistoricLayout.Ohlc)
                        {
                            if (halfX > 0)
                            {
                                var to = (record.Open < record.Close) ? upList : downList;
                                to.Add(new ScreenPoint(x, ch));
                                to.Add(new ScreenPoint(x, cl));

                                to.Add(new ScreenPoint(x, c));
                                to.Add(new ScreenPoint(x + halfX, c));

                                to.Add(new ScreenPoint(x - halfX, ol));
                                to.Add(new ScreenPoint(x, ol));
                            }
                            else
                            {
                                // if it's too small, we plot a vertical line
                                downList.Add(new ScreenPoint(x, ch));
                            }
                        }
                        else if (layOut == HistoricLayout.Candle)
                        {
                            // Body height is the open-to-close distance, at least 1 so a flat
                            // candle stays visible.
                            double openClose = Math.Max(1, Math.Abs(c - ol));
                            if (halfX > 0)
                            {
                                // The wick is two segments, from high to one body edge and from
                                // the other body edge to low, leaving the body span to the
                                // rectangle. The rectangle starts at the close Y for rising
                                // records and at the open Y for falling ones.
                                if (record.Open < record.Close)
                                {
                                    upList.Add(new ScreenPoint(x, ch));
                                    upList.Add(new ScreenPoint(x, c));

                                    upList.Add(new ScreenPoint(x, ol));
                                    upList.Add(new ScreenPoint(x, cl));

                                    upRectList.Add(new OxyRect(x - halfX, c, FullX, openClose));
                                }
                                else
                                {
                                    downList.Add(new ScreenPoint(x, ch));
                                    downList.Add(new ScreenPoint(x, ol));

                                    downList.Add(new ScreenPoint(x, c));
                                    downList.Add(new ScreenPoint(x, cl));
                                    downRectList.Add(new OxyRect(x - halfX, ol, FullX, openClose));
                                }
                            }
                        }
                    break;
                }

                // Every record moves x by the same slot width.
                x += width;

            });

            // Line width is FontScale, but never more than half a slot.
            double lw = Math.Min(OxyPlot.BaseModel.FontScale, FrameCtx.HalfXWidth());
            OxyColor stroke = FormulaUI.colors[FormulaUI.currentColorIndex];
                
            switch (layOut)
            {
                
                case HistoricLayout.Lineal:
                    rc.DrawLine(upList, stroke);
                    FormulaUI.currentColorIndex++;
                    break;
                case HistoricLayout.Mountain:
                    // Closed along the pane's bottom, from under the last close to under the first.
                    double baseLine = context.Fy(context.Bottom);
                    upList.Add(new ScreenPoint(upList[upList.Count - 1].X, baseLine));
                    upList.Add(new ScreenPoint(upList[0].X, baseLine));
                    rc.DrawPolygon(upList, OxyColors.Blue, stroke);
                    FormulaUI.currentColorIndex++;
                  break;
                case HistoricLayout.Candle:
                    rc.DrawLineSegments(upList, OxyTheme.UpColor, lw);
                    rc.DrawLineSegments(downList, OxyTheme.DownColor, lw);
                    // Rising bodies are hollow; falling bodies are filled with the down colour.
                    rc.DrawRectangles(upRectList, OxyColors.Transparent, OxyTheme.UpColor, lw);
                    rc.DrawRectangles(downRectList, OxyTheme.DownColor, OxyTheme.DownColor, lw);
                    break;
                case HistoricLayout.Ohlc:
                    // OHLC bars use red for rising and green for falling records instead of the
                    // theme colours.
                    rc.DrawLineSegments(upList, OxyColors.Red, lw);
                    rc.DrawLineSegments(downList, OxyColors.Green, lw);
                    break;
            }
        }

    }
}
