/*
 * Builds the labelled price ticks for a vertical chart axis. Generate takes a lock on the instance
 * and clears the tick list. GenerateCore then works out a tick count from the pixel height and has
 * one of two AxisManager instances compute an interval: the percent axis when DataTransform is
 * Percentual, the normal axis otherwise. createPriceSeparators turns that interval into
 * PriceSeparator values and sets Multiplier, which FormatPrice divides by. Subclasses choose the
 * reference value that ToPercent and FromPercent measure against.
 */
using Base.Drawing.Context;
using Base.Drawing.Enumerations;
using OxyPlot;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Pages.Models;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Base.Drawing.Calculus.Scale
{
    internal abstract class PriceScaleGenerator
    {
        /// <summary>
        /// Pixel height reserved for each tick label; GenerateCore adds 2 to it, so at FontScale 1
        /// each tick needs 26 pixels.
        /// </summary>
        public static double CharacterHeight = 24d * BaseModel.FontScale;

        private AxisManager normalAxis;
        private AxisManager percentAxis;
        private System.Globalization.NumberFormatInfo formatter;
        protected double Middle;
        protected bool IsHistory { set { normalAxis.IsHistory = value; percentAxis.IsHistory = value; } }
        protected IFrameContext FrameCtx;
        private List<PriceSeparator> separators = new List<PriceSeparator>();
        internal abstract double FromPercent(double pct);
        internal abstract double ToPercent(double value);

        public Double Multiplier { get; private set; }

        protected PriceScaleGenerator(IFrameContext frameCtx)
        {
            FrameCtx = frameCtx;
            this.Multiplier = 1;
            // Works on a private copy of the current culture's format, so the digit changes made
            // here and in GenerateCore never alter the culture itself.
            this.formatter = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            this.formatter.NumberDecimalDigits = 4;
            this.formatter.PercentDecimalDigits = 2;
            normalAxis = new AxisManager(0, 0, false, true, true, AxisRepresentations.AxisY);
            percentAxis = new AxisManager(0, 0, false, true, true, AxisRepresentations.AxisY);
        }

        public void Generate(VerticalRange vr, double height)
        {
            // ForEach takes the same lock, and the list is private to these two paths, so a reader
            // sees either the old list or a finished new one. A failed calculation leaves the list
            // empty.
            lock (this)
            {
                separators.Clear();
                if (this.GenerateCore(vr, height))
                    this.createPriceSeparators(vr);
            }
        }

        private bool GenerateCore(VerticalRange vr, double height)
        {
            if (!vr.IsValid)
                return false;
            if (double.IsNaN(height))
                return false;

            FrameCtx.Transformer.Validate(vr);

            // A zero bottom is handed to vr.Validate with one thousandth of the top (0.5 for a top
            // of 500) before Bottom and Top are read below.
            if (vr.Bottom == 0)
                vr.Validate(vr.Top * 0.001, double.MaxValue);

            // Middle has to be set before the percent branch calls ToPercent, because
            // FormulaScaleGenerator measures against it.
            this.Middle = vr.Middle;
            double minRate = vr.Bottom;
            double maxRate = vr.Top;

            // At FontScale 1 a height of 300 gives 300 / 26 = 11 ticks, which the next step caps
            // at 10; any height under 26 gives 0 and aborts.
            int maxElements = (int)(height / (CharacterHeight + 2d));
            if (maxElements == 0)
                return false;

            maxElements = Math.Min(10, maxElements); //10   rows

            if (FrameCtx.Transformer.DataTransform != TransformType.Percentual)
            {
                // Non-percent scales allow at most 8 ticks. History scales that fit 8 or fewer are
                // thinned further: 7 becomes 4, 3 becomes 2, and 2 becomes 1.
                if (maxElements > 8) maxElements = 8;
                else if (normalAxis.IsHistory)
                {
                    if (maxElements > 4) maxElements = 4;
                    else if (maxElements > 2) maxElements = 2;
                    else maxElements = 1;
                }


                normalAxis.MaximumNoOfInterval = maxElements;
                normalAxis.MinimumValue = minRate;
                normalAxis.MaximumValue = maxRate;
                // If the normal axis calculation throws, the method returns false, so no
                // separators are built.
                try
                {
                    normalAxis.Calculate();
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }

            // The percent axis works on converted bounds; for example, 90 to 110 around a
            // reference of 100 becomes -10 to 10.
            percentAxis.MinimumValue = this.ToPercent(minRate);
            percentAxis.MaximumValue = this.ToPercent(maxRate);

            percentAxis.MaximumNoOfInterval = maxElements;
            percentAxis.Calculate();

            // Percent labels keep two decimals only when ticks are less than one percent apart.
            if (percentAxis.Interval < 1)
                this.formatter.PercentDecimalDigits = 2;
            else
                this.formatter.PercentDecimalDigits = 0;

            return true;
        }

        private void createPriceSeparators(VerticalRange vr)
        {
            TransformType type = FrameCtx.Transformer.DataTransform;
            int max;
            double interval;
            if (type == TransformType.Percentual)
            {
                max = percentAxis.MaximumNoOfInterval;
                interval = percentAxis.Interval;
            }
            else
            {
                max = normalAxis.MaximumNoOfInterval;
                interval = normalAxis.Interval;
            }

            // Ticks start at AxisMinimumValue and step by Interval, with at most
            // MaximumNoOfInterval of them. Percent mode drops ticks that fall outside the
            // converted range, while normal mode keeps every tick.
            for (int n = 0; n < max; n++)
            {
                if (FrameCtx.Transformer.DataTransform == TransformType.Percentual)
                {
                    double value = n * interval + percentAxis.AxisMinimumValue;
                    if (value <= ToPercent(vr.Top) && value >= ToPercent(vr.Bottom))
                        separators.Add(new PriceSeparator(value));
                }
                else
                {
                    double value = (n * normalAxis.Interval) + normalAxis.AxisMinimumValue;
                    separators.Add(new PriceSeparator(value));
                }
            }
            // For Lineal data, an interval of 2,000,000 has (int)log10 of 6, which gives
            // Multiplier 10; any interval below a million leaves Multiplier at 1.
            this.Multiplier = 1;
            if (FrameCtx.Transformer.DataTransform == TransformType.Lineal)
            {
                int log = (int)Math.Log10(normalAxis.Interval);
                if (log > 5)
                {
                    this.Multiplier = Math.Pow(10, log - 5);
                }
            }
        }

        public void ForEach(Action<PriceSeparator> action)
        {
            lock (this)
            {
                foreach (PriceSeparator p in separators)
                    action.Invoke(p);
            }
        }

        public string FormatPrice(double price)
        {
            // History frames backed by a FrameContext pick their format from
            // StockItemBase.FormatArray, indexed by the stock item's Dec.
            if (normalAxis.IsHistory)
            {
                if (FrameCtx is FrameContext)
                {
                    var ctx = FrameCtx as FrameContext;
                    string format = StockItemBase.FormatArray[ctx.StockItem.Dec];
                    return (price / this.Multiplier).ToString(format);
                }
            }

            // When Multiplier is above 1, the scaled price is truncated to a whole number before
            // it is formatted.
            if (this.Multiplier > 1)
            {
                return FrameCtx.Transformer.FormatPrice((long)(price / this.Multiplier), formatter);
            }
            else
            {
                return FrameCtx.Transformer.FormatPrice(price / this.Multiplier, formatter);
            }
        }

        /// <summary>
        /// Inverse of ToPercent: 10 against a reference of 100 gives 110, and -10 gives 90.
        /// </summary>
        protected static double FromPercent(double pct, double reference)
        {
            return ((pct / 100) * reference) + reference;
        }

        /// <summary>
        /// Signed percent distance from the reference: 110 against 100 gives 10, and 90 gives -10.
        /// </summary>
        protected static double ToPercent(double value, double reference)
        {
            int side = value < reference ? -1 : 1;
            return side * Math.Abs(100d * ((value - reference) / reference));
        }
    }
}
