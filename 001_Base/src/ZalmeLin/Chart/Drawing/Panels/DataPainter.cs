/*
 * Funnels the panel's drawing callbacks into one abstract OnDrawAll. Draw passes its flag straight
 * through, and the real-time path calls OnDrawAll with both the model and the viewport flags set.
 * DrawAll and DrawRealTime never paint themselves; they only request a repaint through
 * InvalidatePlot, with false and true respectively.
 */
using ZalmeLin.Chart.Controls;
using ZalmeLin.Chart.Pages.Chart;

using Base.Board.Core;
using Base.Drawing.Calculus.Timeline;
using Base.Drawing.Calculus.Scale;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;

using Base.DataSet.Formula;

using OxyPlot;
using OxyPlot.Series;

using FormulaContext = Base.Drawing.Context.FormulaContext;
using Base.Maths.Formulas.Base;

namespace ZalmeLin.Chart.Drawing.Panels
{
    internal abstract class DataPainter : ConsumerPanelAdapter
	{
        protected abstract void OnDrawAll(IRenderContext rc, int DrawFlag);

        protected virtual void DrawAll()
        {
            InvalidatePlot(false);
        }

        protected virtual void DrawRealTime()
        {
            InvalidatePlot(true);
        }

        protected override void Draw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            OnDrawAll(rc, DrawFlag);
        }

        protected virtual void OnDrawRealTime(IRenderContext rc)
        {
            OnDrawAll(rc, DrawFlags.DRAW_MODEL_UPDATED | DrawFlags.DRAW_VIEW_PORT_UPDATED);
        }
	}
}
