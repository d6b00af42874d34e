/*
 * Draws each output line of a formula over the frame's visible records, choosing by the line's
 * Style: volume sticks coloured by whether the main historic record rose, sticks coloured by the
 * value's sign, asterisk markers, or a connected line. Record indexes and values become screen
 * points only through the LogicToDevice delegate given to the constructor. Line colours come from
 * a static palette indexed by the static currentColorIndex, which HistoricUI also reads and
 * advances. Drawing is split into a full pass that stops before the last record and an OnlyLast
 * pass for the last record alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;

using Base.Drawing;
using Base.DataSet.Formula;
using ZalmeLin.Chart.Pages.Chart;
using Base.Drawing.Context;
using Base.DataSet.Historic;

namespace ZalmeLin.Chart.Drawing.Planes
{
    class FormulaUI : PlaneUI
    {
        private FormulaContext _formulaContext;

        public FormulaContext FormulaContext
        {
            get { return _formulaContext; }
        }

        private bool _isSelectable = true;
        private double _initialThickness = 1;
        private double _selectThickness = 4;
        /// <summary>
        /// Shared with HistoricUI; advanced once per line or marker series drawn, but not for stick
        /// series.
        /// </summary>
        public static int currentColorIndex = 0;
        public static OxyColor[] colors = OxyPlot.OxyTheme.LineColors;


        /// <summary>
        /// Maps a record index and a value to a screen point; the owner supplies it.
        /// </summary>
        internal delegate OxyPlot.ScreenPoint LogicToDevice(int logicX, double logicY);

        private LogicToDevice _transformer;

        internal FormulaUI(IFrameContext frameContext, FormulaContext fc, bool isSelectable, LogicToDevice ltd) : base(frameContext) {
            _transformer = ltd;
            _formulaContext = fc;
            _isSelectable = isSelectable;
            // When the plane is selectable, each output line also gets a shadow path in its stroke
            // colour.
            foreach (FormulaOutputItem item in fc.Formula.Lines)
            {
                OxyColor stroke = item.Stroke;
                CreateLinePath(item.Name, OxyColors.Transparent, stroke);
                if (_isSelectable)
                {
                    CreateShadowPath(item.Name, stroke);
                }
            }
        }

        protected override void OnDraw(IRenderContext rc, IFrameContext frameCtx, IBoardContext boardCtx, bool OnlyLast)
        {
            if (frameCtx.Proxy.RecordCount < 1)
                return;

            if (!boardCtx.IsValid) return;

            // The visible range is clamped to start at record 0 and never end before it starts:
            // Left -3 and Right 50 give 0..50.
            int k1 = frameCtx.Left;
            k1 = Math.Max(0, k1);
            int k2 = frameCtx.Right;
            k2 = Math.Max(k1, k2);

            // An OnlyLast pass draws only the final record, and only when it is on screen. The
            // full pass then leaves that record out, so with Right 50 visible the two passes cover
            // 0..49 and 50..50.
            if (OnlyLast)
            {
                if (!frameCtx.IsLastDataVisible)
                {
                    return;
                }
                k1 = k2;
            }
            else
            {
                if (frameCtx.IsLastDataVisible)
                {
                    k2--;
                }
            }

            if (k1 > k2)
            {
                return;
            }

            foreach (FormulaOutputItem li in _formulaContext.Formula.Lines)
            { 
                // The stroke is taken from the palette before the style switch advances the index.
                li.Stroke = colors[currentColorIndex];
                // A line is drawn unless its range is constant at index 0.
                if (_formulaContext.Range == null || !_formulaContext.Range.IsConstant(0))
                {
                     int row1=k1;
                    
                    DataSerial ds = _formulaContext.Formula[li.Name];

                    // UpdateIndex may move the start row; a line whose start ends up negative or
                    // past the range is skipped.
                    li.UpdateIndex(ref row1);
                    if(row1<0 || row1>k2)
                        continue;

                    DrawFormulaLine(rc, boardCtx, OnlyLast, li, row1, k2);
                }
            }
        }

        /// <summary>
        /// The two stick styles leave the colour index unchanged, and any style not listed draws as
        /// a line.
        /// </summary>
        private void DrawFormulaLine(IRenderContext rc, IBoardContext context, bool OnlyLast, FormulaOutputItem ld, int row1, int row2)
        {
            switch ((LineDrawMode)ld.Style)
            {
                case LineDrawMode.VOLSTICK:
                    DrawVerticalBar(rc, context, ld, row1, row2);
                break;
                case LineDrawMode.COLOR_STICK:
                    DrawColorVerticalBar(rc, context, ld, row1, row2);
                break;

                case LineDrawMode.CIRCLEDOT:
                case LineDrawMode.CROSS_DOT:
                    currentColorIndex++;
                    DrawDiscrete(rc, context, ld, row1, row2);
                    break;

                case LineDrawMode.Lineal:
                default:
                    currentColorIndex++;
                    // An OnlyLast line starts one record earlier so the last value joins the
                    // previous point: row1 50 becomes 49..50.
                    if (OnlyLast && row1 > 0)
                    {
                        row1--;
                    }
                    DrawLineal(rc, context, ld, row1, row2);
                break;
            }
        }

        private void DrawDiscrete(IRenderContext rc, IBoardContext context, FormulaOutputItem ld, int row1, int row2)
        {
            DataSerial ds = _formulaContext.Formula[ld.Name];

            // Draws an asterisk of size 13 at each record, in the line's stroke.
            for (int i = row1; i <= row2; i++)
            {
                ScreenPoint xy = _transformer(i, ds[i]);
                rc.DrawText(xy, "*", ld.Stroke, null, 13);
            }
        }

        private OxyPen getPen(FormulaOutputItem ld)
        {
            return new OxyPen(ld.Stroke, OxyPlot.BaseModel.FontScale);
        }
        private void DrawLineal(IRenderContext rc, IBoardContext context, FormulaOutputItem ld, int row1, int row2)
        {
            DataSerial ds = _formulaContext.Formula[ld.Name];

            ScreenPoint point;

            // A one-record range draws a zero-length line with a pen of width FontScale, so a
            // single point still marks the record.
            if (row1 == row2)
            {
                point = _transformer(row1, ds[row1]);
                rc.DrawLine(point.X, point.Y, point.X, point.Y, getPen(ld));
                return;
            }
            List<ScreenPoint> points = new List<ScreenPoint>(row2 - row1);
            for (int i = row1; i <= row2; i++)
            {
                points.Add(_transformer(i,ds[i]));
            }
            rc.DrawLine(points, ld.Stroke);
        }

        private void DrawVerticalBar(IRenderContext rc, IBoardContext context, FormulaOutputItem ld, int row1, int row2)
        {
            List<ScreenPoint> pcandle = new List<ScreenPoint>(row2 - row1 + 1);
            List<ScreenPoint> ncandle = new List<ScreenPoint>(row2 - row1 + 1);

            // Y of value zero, the baseline every stick is drawn from.
            double baseY =_transformer(0, 0).Y;

            DataSerial ds = _formulaContext.Formula[ld.Name];
            HistoricDataSet hds = _formulaContext.Formula.MainProvider;

            int lastPointX = -1;

            bool start = true;
            List<ScreenPoint> destionation = null;

            // Each record adds a pair, value point then baseline, to the rising or falling list
            // according to hds.isUp. When a record lands on the same whole-pixel X as the one
            // before, the earlier pair is removed from the list it went to, so each pixel column
            // keeps only its last stick.
            for (int i = row1; i <= row2; i++)
            {
                ScreenPoint dp = _transformer(i, ds[i]);

                if (lastPointX == (int)dp.X)
                {
                    start = false;
                }
                else
                {
                    start = true;
                }
                lastPointX = (int)dp.X;

                var t = hds.isUp(i) ? pcandle : ncandle;

                if (start == false)
                {
                    destionation.RemoveRange(destionation.Count - 2, 2);
                }

                t.Add(dp);
                t.Add(new ScreenPoint(dp.X, baseY));
                destionation = t;
            }
            // Stick width is 2 × FontScale, but no wider than one bar slot.
            double w = Math.Min(BaseModel.FontScale * 2, FrameCtx.HalfXWidth() * 2);
            rc.DrawLineSegments(pcandle, OxyTheme.UpColor, w);
            rc.DrawLineSegments(ncandle, OxyTheme.DownColor, w);

        }

        private void DrawColorVerticalBar(IRenderContext rc, IBoardContext context, FormulaOutputItem ld, int row1, int row2)
        {
            List<ScreenPoint> _nCandle = new List<ScreenPoint>(row2 - row1 + 1);

            double baseY = _transformer(0, 0).Y;

            DataSerial ds = _formulaContext.Formula[ld.Name];

            List<ScreenPoint> pds = new List<ScreenPoint>(row2 - row1 + 1);
            for (int i = row1; i <= row2; i++)
            {
                ScreenPoint pd = _transformer(i, ds[i]);
                // Positive values go to the up colour; zero and negatives go to the down colour.
                var t = ds[i] > 0 ? pds : _nCandle;
                t.Add(pd);
                t.Add(new ScreenPoint(pd.X, baseY));
            }

            double w = Math.Min(BaseModel.FontScale * 2, FrameCtx.HalfXWidth() * 2);
            rc.DrawLineSegments(pds, OxyTheme.UpColor, w);
            rc.DrawLineSegments(_nCandle, OxyTheme.DownColor, w);
        }

        private void CreateLinePath(string name, OxyColor fill, OxyColor stroke)
        {
        }

        private void CreateShadowPath(string name, OxyColor stroke)
        {
        }

        internal void StyleChanged()
        {
        }
    }
}
