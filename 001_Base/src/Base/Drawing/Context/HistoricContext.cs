/*
 * Board context fed by historic price records, which folds each record's High and Low into YRange.
 * Fix mode spans every record from 0 to the proxy's UpperBound, and Auto mode spans only the
 * frame's visible Left..Right window.
 */
using System;

using Base.Drawing.Calculus.Scale;
using Base.DataSet.Historic;
using Base.Drawing.Calculus;

namespace Base.Drawing.Context
{
    class HistoricContext : IBoardContext
    {
        #region Constructors (1)

        public HistoricContext(IFrameContext frameCtx)
            : base(frameCtx, true)
        {
        }
        #endregion Constructors

        internal override PriceScaleGenerator CreateScaleGenerator()
        {
            return new HistoricScaleGenerator(FrameCtx);
        }

        protected override void OnComputeAmplitudeFix()
        {
            FrameCtx.ForEachRecord(0, FrameCtx.Proxy.UpperBound, c =>
            {
                HistoricRecord historicRecord = c as HistoricRecord;
                YRange.CheckSetMax(historicRecord.High);
                YRange.CheckSetMin(historicRecord.Low);
            });
        }

        protected override void OnComputeAmplitudeAuto()
        {
            // Only the visible window is scanned here, so scrolling the frame changes the result.
            FrameCtx.ForEachRecord(FrameCtx.Left, FrameCtx.Right, (IComparable c) =>
            {
                HistoricRecord historicRecord = c as HistoricRecord;
                YRange.CheckSetMax(historicRecord.High);
                YRange.CheckSetMin(historicRecord.Low);
            });

            // Minuts Fix:
            if (FrameCtx.IsMin)
            {
                // Makes the range symmetric around the last close. With Top 105, Bottom 98 and
                // close 100, delta is 5 and the range becomes 95 to 105.
                var close = FrameCtx.Close;
                var delta = Math.Max(Math.Abs(YRange.Top - close), Math.Abs(close - YRange.Bottom));
                YRange.CheckSetMin(close - delta);
                YRange.CheckSetMax(close + delta);
            }
        }
    }
}
