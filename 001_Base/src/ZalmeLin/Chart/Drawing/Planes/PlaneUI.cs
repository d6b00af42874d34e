/*
 * Base for drawable chart planes: Draw forwards to the virtual OnDraw, which does nothing here and
 * is overridden by FormulaUI and HistoricUI, and the constructor keeps the frame context for their
 * helpers.
 */
using Base.DataSet.Historic;
using ZalmeLin.Chart.Pages.Chart;
using Base.Drawing.Context;
using OxyPlot;

namespace ZalmeLin.Chart.Drawing.Planes
{
    class PlaneUI : IDataDrawable
    {
        protected IFrameContext FrameCtx;
        protected PlaneUI(IFrameContext frameContext)
        {
            FrameCtx = frameContext;
        }
        public void Draw(OxyPlot.IRenderContext rc, IFrameContext frameCtx, IBoardContext context, bool OnlyLast)
        {
            OnDraw(rc,frameCtx, context, OnlyLast);
        }

        protected virtual void OnDraw(IRenderContext rc, IFrameContext frameCtx, IBoardContext context, bool OnlyLast)
        {
        }

    }
}
