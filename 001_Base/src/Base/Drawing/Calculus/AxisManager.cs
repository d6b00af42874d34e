using System;
using Base.Drawing.Enumerations;

namespace Base.Drawing.Calculus
{
    /// <summary>
    /// Nice-number axis steps: for a value range and a most number of intervals, Calculate picks
    /// an interval of 1, 2 or 5 times a power of ten, the first tick at or above the minimum
    /// (AxisMinimumValue) and leaves in MaximumNoOfInterval the number of ticks that fit up to
    /// the maximum. For example 10.3 .. 19.7 in at most 4 intervals gives ticks 12, 14, 16, 18.
    /// A range with no finite tick count throws OverflowException.
    /// </summary>
    class AxisManager
    {
        public double MaximumValue { get; set; }
        public double MinimumValue { get; set; }
        public int MaximumNoOfInterval { get; set; }
        public double Interval { get; private set; }
        public double AxisMinimumValue { get; private set; }
        public bool IsHistory { get; set; }

        private readonly bool startFromZero;
        private readonly bool roundMinimum;
        private readonly bool roundMaximum;

        public AxisManager(double maximumValue, double minimumValue, bool startFromZero, bool roundMinimum, bool roundMaximum, AxisRepresentations representation)
        {
            MaximumValue = maximumValue;
            MinimumValue = minimumValue;
            this.startFromZero = startFromZero;
            this.roundMinimum = roundMinimum;
            this.roundMaximum = roundMaximum;
        }

        public void Calculate()
        {
            double min = MinimumValue;
            double max = MaximumValue;
            if (startFromZero && min > 0)
                min = 0;
            double range = max - min;
            if (range == 0)
                range = min == 0 ? 1 : Math.Abs(min);
            int divisions = Math.Max(1, MaximumNoOfInterval);

            Interval = NiceStep(range / divisions);
            AxisMinimumValue = roundMinimum ? Math.Ceiling(min / Interval) * Interval : min;
            double last = roundMaximum ? Math.Floor(max / Interval) * Interval : max;
            // checked: an infinite or huge range has no tick count and throws OverflowException.
            MaximumNoOfInterval = checked((int)Math.Floor((last - AxisMinimumValue) / Interval + 1e-9)) + 1;
            if (MaximumNoOfInterval < 0)
                MaximumNoOfInterval = 0;
        }

        /// <summary>
        /// The smallest nice step at or above rough.
        /// </summary>
        protected virtual double NiceStep(double rough)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double fraction = rough / power;
            if (fraction <= 1)
                return power;
            if (fraction <= 2)
                return 2 * power;
            if (fraction <= 5)
                return 5 * power;
            return 10 * power;
        }
    }

    /// <summary>
    /// An axis over a calendar field (month, day, hour, minute, second): steps are whole units
    /// that divide the clock well (1, 2, 3, 5, 6, 10, 12, 15, 20, 30), then nice steps above.
    /// </summary>
    class TimeAxisManager : AxisManager
    {
        private static readonly int[] steps = { 1, 2, 3, 5, 6, 10, 12, 15, 20, 30 };

        public TimeAxisManager(double maximumValue, double minimumValue, bool startFromZero, bool round)
            : base(maximumValue, minimumValue, startFromZero, round, round, AxisRepresentations.AxisX)
        {
        }

        protected override double NiceStep(double rough)
        {
            foreach (int step in steps)
                if (step >= rough)
                    return step;
            return base.NiceStep(rough);
        }
    }
}
