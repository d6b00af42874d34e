/*
 * Price scale whose percent mode measures each value against Middle, the range midpoint
 * PriceScaleGenerator stores before it converts the range bounds.
 */
using Base.Drawing.Context;

namespace Base.Drawing.Calculus.Scale
{
    internal class FormulaScaleGenerator : PriceScaleGenerator
    {
        internal FormulaScaleGenerator(IFrameContext frameCtx)
            : base(frameCtx)
        {
        }
        internal override double ToPercent(double value)
        {
            return ToPercent(value, Middle);
        }
        internal override double FromPercent(double pct)
        {
            return FromPercent(pct, Middle);
        }
    }
}
