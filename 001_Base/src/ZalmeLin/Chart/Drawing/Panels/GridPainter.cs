/*
 * Draws a board's background grid. It draws vertical lines at each time delimiter of the frame,
 * plus a horizontal line at the top margin and one at each price level, each level labelled with
 * its price. Vertical lines appear only while the frame's IsMin is true. When the board is also
 * the frame's master, each level gets a right-aligned percent label and a red line marks the
 * middle of the Y range. Each direction collects its lines as point pairs and draws them in one
 * DrawLineSegments call.
 */
using System;
using System.Collections.Generic;

using ZalmeLin.Chart.Pages.Chart;

using Base.Board.Core;
using Base.Drawing.Calculus.Timeline;
using Base.Drawing.Calculus.Scale;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;

using OxyPlot;

namespace ZalmeLin.Chart.Drawing.Panels
{
    internal sealed class GridPainter
	{
		/// <summary>
		/// Horizontal lines and price labels are always on; only the vertical lines depend on frame
		/// state.
		/// </summary>
		private bool DrawHorz = true, DrawNumber = true;
		private bool DrawVert { get { return _frameCtx.IsMin; } }

		protected static readonly OxyColor TextBrush = OxyColor.FromArgb(255, 111, 111, 111);
        protected static readonly OxyColor NegativePctBrush = OxyColor.FromArgb(255, 128, 0, 0);


		private IBoardContext _boardCtx;
		private FrameContext _frameCtx;

		public GridPainter(FrameContext frameCtx, IBoardContext boardCtx)
		{
			_frameCtx = frameCtx;
			_boardCtx = boardCtx;
		}

		public void Draw(IRenderContext rc, double width, double height, int DrawFlag)
		{
			if (DrawVert)
				DrawVertical(rc, height);

            if (DrawHorz)
                DrawHorizontal(rc, width);
        }

        public void DrawVertical(IRenderContext rc, double height)
        {
            if (!_frameCtx.IsInicialized)
                return;

            // Points are added in pairs; DrawLineSegments treats each consecutive pair as a
            // separate segment.
            List<ScreenPoint> upList = new List<ScreenPoint>(); //Up Down;

            _frameCtx.ForEachDelimiter(ts =>
                {
                    // Each vertical line runs from the top margin down to the full height passed
                    // in.
                    upList.Add(new ScreenPoint(ts.OffsetX, _frameCtx.Margin.Top));
                    upList.Add(new ScreenPoint(ts.OffsetX, height));
                }
            );

            rc.DrawLineSegments(upList, OxyColors.Gray, 0.5);
        }

        public void DrawHorizontal(IRenderContext rc, double width)
        {
            if (!_frameCtx.IsInicialized)
                return;

            List<ScreenPoint> upList = new List<ScreenPoint>(); //Left Right;			

            upList.Add(new ScreenPoint(0, _frameCtx.Margin.Top));
            upList.Add(new ScreenPoint(width, _frameCtx.Margin.Top));

            // The percent labels and the middle line appear only on the master board in IsMin
            // mode.
            bool isMin = _frameCtx.IsMin && _boardCtx.Equals(_frameCtx.Master);

            double middle = _boardCtx.YRange.Middle;

            _boardCtx.ForEachPrice(ps =>
                {
                    double np = _boardCtx.NormalizePrice(ps.Price);
                    double y = _boardCtx.Fy(np);

                    upList.Add(new ScreenPoint(0, y));
                    upList.Add(new ScreenPoint(width, y));

                    if (DrawNumber)
                    {
                        string txt = _boardCtx.FormatPrice(ps.Price);
                        OxyColor txtColor = TextBrush;
                        // The label sits 16×FontScale above its line and is skipped if it would
                        // reach the top margin: with FontScale 1, a top margin of 20 and y = 30,
                        // 14 is not above 20, so no label.
                        if ((y - OxyPlot.BaseModel.FontScale * 16) > _frameCtx.Margin.Top)
                            rc.DrawText(new ScreenPoint((1 * OxyPlot.BaseModel.FontScale), y - OxyPlot.BaseModel.FontScale * 16), txt, txtColor);

                        if (isMin)
                        {
                            // Change relative to the range middle: with a middle of 50 and a price
                            // of 51, 100×(51/50−1) gives "2.00%".
                            txt = (100 * (ps.Price / middle - 1)).ToString("F2") + "%";

                            rc.DrawText(new ScreenPoint(width, y - OxyPlot.BaseModel.FontScale * 18), txt, txtColor, null, 13, 500d, 0d, HorizontalAlignment.Right);
                        }
                    }
                }
            );

            rc.DrawLineSegments(upList, OxyColors.Gray, 0.5);

            if (isMin)
            {
                upList.Clear();

                // The red middle line is drawn after the grey grid so it stays on top.
                var y = _boardCtx.Fy(_boardCtx.NormalizePrice(middle));

                upList.Add(new ScreenPoint(0, y));
                upList.Add(new ScreenPoint(width, y));

                rc.DrawLine(upList, OxyColors.Red, 1);
            }
        }
    }
}
