/*
 * Price scale for history frames: the constructor switches both axes to history mode, and
 * percentages are measured against FrameCtx.Proxy[FrameCtx.Left, 4], which is read again on every
 * conversion.
 */
using Base.Drawing.Context;

namespace Base.Drawing.Calculus.Scale
{
    internal class HistoricScaleGenerator : PriceScaleGenerator
    {
        internal HistoricScaleGenerator(IFrameContext frameCtx)
            : base(frameCtx)
        {
            IsHistory = true;
        }
        internal override double ToPercent(double value)
        {
            return ToPercent(value, FrameCtx.Proxy[FrameCtx.Left, 4]);
        }
        internal override double FromPercent(double value)
        {
            return FromPercent(value, FrameCtx.Proxy[FrameCtx.Left, 4]);
        }
    }
}
