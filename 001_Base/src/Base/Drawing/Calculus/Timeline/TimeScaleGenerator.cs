/*
 * Builds the labelled date and time ticks for the horizontal chart axis from the bars between two
 * indexes. Minute-chart frames get a label every 30 minutes of each exchange trading period. Other
 * frames find the coarsest calendar field that differs between the first and last bar and lay Deep
 * 1 ticks for that field through CreateMainTimeline. When space allows, each whole unit is then
 * filled with Deep 2 ticks of the next finer field. Every candidate goes through
 * TimeDelimiterCollection, which drops overlapping labels, so ticks added earlier win. Generate
 * and ForEach lock the instance, so a reader never sees a half-built set.
 */
using System;
using System.Collections.Generic;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;
using Base.Util;
using OxyPlot;
using ZalmeLin.Chart.Pages.Models;

namespace Base.Drawing.Calculus.Timeline
{
    internal class TimeScaleGenerator
    {
        private readonly IFrameContext _FrameCtx;

        private TimeDelimiterCollection _Delimiters = new TimeDelimiterCollection();

        private IDictionary<string, Double> _LabelsWidth = new Dictionary<string, Double>();
        private string _summaryText;
        private string SummaryText { set { _summaryText = value; } }

        public TimeScaleGenerator(IFrameContext frameCtx)
        {
            _FrameCtx = frameCtx;
        }

        public void Generate(Int32 left, Int32 right)
        {
            lock (this)
            {
                string summaryText = null;
                // Clearing comes first, so any early return further down leaves an empty set.
                _Delimiters.Clear();
                DateTime dt1 = _FrameCtx.Proxy.GetDateTime(left);
                DateTime dt2 = _FrameCtx.Proxy.GetDateTime(right);

                // Minute charts take their labels from the exchange's trading periods instead of
                // calendar fields; this branch never sets the summary text.
                if (_FrameCtx.IsMin)
                {
                    ZalmeLin.Chart.Pages.Chart.FrameContext ctx = _FrameCtx as ZalmeLin.Chart.Pages.Chart.FrameContext;

                    ExchangeInfo exchange = ctx.StockItem.Exchange;
                    if (exchange != null)
                    {
                        // x is the bar index. Each period contributes one bar per minute from its
                        // start to its end inclusive, and counting continues across periods, so a
                        // 09:30 to 11:30 period (570 to 690) takes 121 bars.
                        int x = 0;
                        for (int n = 0; n < exchange.TimePeriod; ++n)
                        {
                            // A period whose end minute is below its start runs past midnight, so
                            // 1440 is added: 21:00 to 02:30 (1260 to 150) becomes 1260 to 1590.
                            int en = exchange.End[n];
                            if (en < exchange.Start[n])
                                en += 1440;
                            //根据分钟图交易时间范围输出时间标签
                            for (ushort i = exchange.Start[n]; i <= en; ++i)
                            {
                                // Only bars at or after left get labels, and only on half-hour
                                // minutes. The i % 1440 step folds post-midnight minutes back, so
                                // minute 1500 prints 01:00.
                                if (x >= left && i % 30 == 0)
                                {
                                    double fx = _FrameCtx.Fx(x);
                                    string label = string.Format("{0:D2}:{1:D2}", (i % 1440) / 60, i % 60);
                                    this.AddInterval(x, label, fx, GetLabelWidth(label) * BaseModel.FontScale, 4, TimeDelimiterType.Minute);
                                }
                                x++;
                            }
                        }
                        return;
                    }
                }
                else
                {
                    // Different years go straight to a Year timeline and the two-month caption
                    // below. Otherwise the CreateSame chain goes down one field at a time while
                    // both ends agree, and returns the caption for the part they share.
                    if (dt1.Year == dt2.Year) //Anio
                        summaryText = this.CreateSameYearTimeline(dt1, dt2, left, right);
                    else
                        this.CreateMainTimeline(left, right, TimeDelimiterType.Year);
                    if (summaryText == null)
                        summaryText = CultureUtility.ToString((dt1), "MMM/yyyy") + " - " + CultureUtility.ToString(dt2, "MMM/yyyy");
                    this.SummaryText = summaryText;
                }
            }
        }

        public void ForEach(Action<TimeDelimiter> action)
        {
            lock (this)
            {
                _Delimiters.ForEach(action);
            }
        }

        /// <summary>
        /// Within one year, differing months give a Month timeline captioned with the year;
        /// otherwise the day level decides.
        /// </summary>
        private string CreateSameYearTimeline(DateTime dt1, DateTime dt2, Int32 left, Int32 right)
        {
            if (dt1.Month == dt2.Month)
                return this.CreateSameMonthTimeline(dt1, dt2, left, right);
            else
                this.CreateMainTimeline(left, right, TimeDelimiterType.Month);
            return CultureUtility.ToString(dt1, "yyyy");
        }

        /// <summary>
        /// Within one month, differing days give a Day timeline captioned with month and year;
        /// otherwise the hour level decides.
        /// </summary>
        private string CreateSameMonthTimeline(DateTime dt1, DateTime dt2, Int32 left, Int32 right)
        {
            if (dt1.Day == dt2.Day)
                return this.CreateSameDayTimeline(dt1, dt2, left, right);
            else
                this.CreateMainTimeline(left, right, TimeDelimiterType.Day);
            return CultureUtility.ToString(dt1, "MMM/yyyy");
        }

        /// <summary>
        /// Within one day, differing hours give an Hour timeline captioned with the short date;
        /// otherwise the minute level decides.
        /// </summary>
        private string CreateSameDayTimeline(DateTime dt1, DateTime dt2, Int32 left, Int32 right)
        {
            if (dt1.Hour == dt2.Hour)
                return this.CreateSameHourTimeline(dt1, dt2, left, right);
            else
                this.CreateMainTimeline(left, right, TimeDelimiterType.Hour);
            return this.FormatShortDate(dt1);
        }

        /// <summary>
        /// Within one hour, differing minutes give a Minute timeline captioned with the date and
        /// the hour followed by h.
        /// </summary>
        private string CreateSameHourTimeline(DateTime dt1, DateTime dt2, Int32 left, Int32 right)
        {
            if (dt1.Minute == dt2.Minute)
                return this.CreateSameMinuteTimeline(dt1, dt2, left, right);
            else
                this.CreateMainTimeline(left, right, TimeDelimiterType.Minute);
            return this.FormatShortDate(dt1) + " " + CultureUtility.ToString(dt1, "HH") + "h";
        }

        /// <summary>
        /// When both ends fall on the same second, no ticks are laid and only the date and
        /// short-time caption remains.
        /// </summary>
        private string CreateSameMinuteTimeline(DateTime dt1, DateTime dt2, Int32 left, Int32 right)
        {
            if (dt1.Second == dt2.Second)
                return this.FormatShortDate(dt1) + " " + CultureUtility.ToShortTimeString(dt1);
            else
                this.CreateMainTimeline(left, right, TimeDelimiterType.Second);
            return this.FormatShortDate(dt1) + " " + CultureUtility.ToString(dt1, "HH:mm");
        }

        /// <summary>
        /// Lays the main ticks for one field between bars left and right, then possibly sub-ticks.
        /// The field values at the two ends bound an AxisManager, and its rounded ticks become
        /// dates that are added at Deep 1. The bar indexes that were accepted then split the range
        /// for the finer pass.
        /// </summary>
        private void CreateMainTimeline(int left, int right, TimeDelimiterType type)
        {
            int maxElements = this.GetMaxDivisions(left, right, type);
            if (maxElements == 0)
                return;
            double minimumValue = this.GetDateValue(left, type);
            double maximumValue = this.GetDateValue(right, type);
            // A right-end field value below the left-end one ends the pass without ticks.
            if (maximumValue < minimumValue)
                return;

            AxisManager axisManager = new AxisManager(maximumValue, minimumValue, false, true, true, AxisRepresentations.AxisY);
            axisManager.MaximumNoOfInterval = maxElements;
            // An overflow in the axis calculation also ends the pass without ticks.
            try
            {
                axisManager.Calculate();
            }
            catch (OverflowException)
            {
                return;
            }
            List<int> indexs = new List<int>();

            DateTime dt = DateTime.MinValue;
            int oldValue = int.MinValue;
            // The only exit is a tick above maximumValue, so the loop relies on a positive
            // Interval. Values below minimumValue are skipped. Rounding can map neighbouring ticks
            // to the same integer, and only the first of such a run is used. For years 2019 to
            // 2023 with Interval 1, the ticks are 2019 through 2023, and 2024 ends the loop.
            for (int i = 0; ; i++)
            {
                int value = (int)Math.Round(axisManager.AxisMinimumValue + i * axisManager.Interval);
                if (value != oldValue)
                {
                    oldValue = value;
                    if (value >= minimumValue)
                    {
                        if (value > maximumValue)
                            break;

                        dt = this.CreateDate(left, value, type);
                        int index;
                        // CreateDate returns DateTime.MinValue for a value that forms no valid
                        // date, and such a value is skipped. Accepted ticks record their bar index
                        // for the sub pass.
                        if ((dt != DateTime.MinValue) && this.TryAddInterval(out index, dt, left, right, value, type, 1))
                            indexs.Add(index);
                    }
                }
            }

            // Sub-ticks are laid only when every unit got a main tick (Interval of 1 or less) and
            // the main ticks use fewer than half the divisions. With 12 month divisions, 3
            // accepted months give 12 / 3 = 4 and continue, while 7 give 1 and stop.
            if (indexs.Count != 0)
            {
                if (axisManager.Interval > 1.0)
                    return;
                if (maxElements / indexs.Count < 2)
                    return;
                TimeDelimiterType subtype = TimeScaleGenerator.GetSubtype(type);
                // The finer division count is sized from one sample span: from left to the only
                // main tick, or between the first two ticks. For Month through Second,
                // GetMaxDivisions returns a fixed count anyway.
                int sleft = indexs.Count == 1 ? left : indexs[0];
                int sright = indexs.Count == 1 ? indexs[0] : indexs[1];
                maxElements = this.GetMaxDivisions(sleft, sright, subtype);
                TimeAxisManager axis = TimeScaleGenerator.CreateTimeAxis(maxElements, subtype);
                if (axis == null)
                    return;
                // Each gap before a main tick, running from the previous tick (or left) to the bar
                // just before it, gets sub-ticks only if it lies within one unit of the main
                // field. The last main tick also covers the tail up to right.
                for (int i = 0; i < indexs.Count; i++)
                {
                    int iLeft = (i == 0 ? left : indexs[i - 1]);
                    int iRight = indexs[i];
                    if (--iRight >= iLeft)
                    {
                        if (GetDateValue(iLeft, type) == GetDateValue(iRight, type))
                            this.CreateSubTimeline(axis, iLeft, iRight, maxElements, subtype);
                    }

                    if (i == indexs.Count - 1)
                    {
                        iLeft = indexs[i];
                        if (right > iLeft)
                        {
                            if (GetDateValue(iLeft, type) == GetDateValue(right, type))
                                this.CreateSubTimeline(axis, iLeft, right, maxElements, subtype);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lays Deep 2 ticks for one unit between left and right, using a fixed-range axis. With 2
        /// or fewer divisions, or an axis whose minimum equals its maximum, only the midpoint is
        /// tried and the loop stops after one pass; for hours that is round(23 / 2) = 12.
        /// </summary>
        private void CreateSubTimeline(TimeAxisManager axis, int left, int right, int maxElements, TimeDelimiterType type)
        {
            if (maxElements == 0)
                return;
            double minimumValue = axis.MinimumValue;
            double maximumValue = axis.MaximumValue;
            int oldValue = int.MinValue;
            DateTime dt = DateTime.MinValue;
            for (int i = 0; ; i++)
            {
                int value;
                if (maxElements <= 2 || maximumValue == minimumValue)
                    value = (int)Math.Round((minimumValue + maximumValue) / 2);
                else
                    value = (int)Math.Round(axis.AxisMinimumValue + i * axis.Interval);

                if (value != oldValue)
                {
                    oldValue = value;
                    if (value >= minimumValue)
                    {
                        if (value > maximumValue)
                            break;
                        // Values that no bar in the unit holds make GetDateIndex negative, and
                        // TryAddInterval then rejects them whenever FrameCtx.Left is not negative.
                        dt = this.CreateDate(left, value, type);
                        if (dt != DateTime.MinValue)
                        {
                            int index;
                            this.TryAddInterval(out index, dt, left, right, value, type, 2);
                        }
                    }
                }
                if (maxElements <= 2)
                    break;
                if (maximumValue == minimumValue)
                    break;
            }
        }

        /// <summary>
        /// Builds the axis for a finer field over its full calendar range: Month 1 to 12, Day 1 to
        /// 31, Hour 0 to 23, and Minute and Second 0 to 59. Other types stay at 0 to 0 and skip the
        /// calculation. Null means the calculation overflowed or the interval exceeds the range,
        /// such as an interval of 30 over 23 hours.
        /// </summary>
        private static TimeAxisManager CreateTimeAxis(int maxElements, TimeDelimiterType type)
        {
            double minimumValue = 0.0;
            double maximumValue = 0.0;
            switch (type)
            {
                case TimeDelimiterType.Month:
                    minimumValue = 1.0;
                    maximumValue = 12.0;
                    break;
                case TimeDelimiterType.Day:
                    minimumValue = 1.0;
                    maximumValue = 31.0;
                    break;
                case TimeDelimiterType.Hour:
                    minimumValue = 0.0;
                    maximumValue = 23.0;
                    break;
                case TimeDelimiterType.Minute:
                case TimeDelimiterType.Second:
                    minimumValue = 0.0;
                    maximumValue = 59.0;
                    break;
            }
            TimeAxisManager axisManager = new TimeAxisManager(maximumValue, minimumValue, false, true);
            axisManager.MaximumNoOfInterval = maxElements;
            if (maximumValue != minimumValue)
            {
                try
                {
                    axisManager.Calculate();
                }
                catch (OverflowException)
                {
                    return null;
                }
                if (maximumValue - minimumValue < axisManager.Interval)
                    return null;
                return axisManager;
            }
            return axisManager;
        }

        /// <summary>
        /// Places a tick for the field value at the first bar in left..right that holds it and
        /// returns that bar's index through index. The label width is twice GetLabelWidth, so 80
        /// pixels.
        /// </summary>
        private bool TryAddInterval(out int index, DateTime dt, int left, int right, int value, TimeDelimiterType type, int deep)
        {
            index = -1;
            int barIndex = this.GetDateIndex(left, right, value, type);
            // A match at left whose previous bar holds the same value means the unit began before
            // the range, so no tick marks its start there.
            if (barIndex == left && left > 0 && GetDateValue(left - 1, type) == value)
                return false;

            if (barIndex >= _FrameCtx.Left)
            {
                double x = _FrameCtx.Fx(barIndex);
                if (x < 0.0)
                    return false;
                string label = FormatDate(dt, type);
                double width = GetLabelWidth(label) * 2.0;

                // A label is kept if its left half stays at x 0 or beyond (x at least 40 with an
                // 80-pixel width), or if its bar lies to the right of FrameCtx.Left.
                if (x - width / 2.0 >= 0.0 || barIndex > _FrameCtx.Left)
                {
                    if (AddInterval(barIndex, label, x, width, deep, type))
                    {
                        index = barIndex;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the date a tick stands for: value fills the given field, coarser fields come from
        /// bar left, and finer fields are zero. DateTime.MinValue means the value is out of range
        /// for the field, such as Day 31 in a 30-day month, and callers skip it.
        /// </summary>
        private DateTime CreateDate(int left, int value, TimeDelimiterType type)
        {
            DateTime date = DateTime.MinValue;
            switch (type)
            {
                case TimeDelimiterType.Year:
                    date = new DateTime(value, 1, 1, 0, 0, 0);
                    break;
                case TimeDelimiterType.Month:
                    if (value > 0 && value <= 12)
                        date = new DateTime(this.GetDateValue(left, TimeDelimiterType.Year), value, 1, 0, 0, 0);
                    break;
                case TimeDelimiterType.Day:
                    int year = this.GetDateValue(left, TimeDelimiterType.Year);
                    int month = this.GetDateValue(left, TimeDelimiterType.Month);
                    if (value > 0 && value <= DateTime.DaysInMonth(year, month))
                        date = new DateTime(year, month, value, 0, 0, 0);
                    break;
                case TimeDelimiterType.Hour:
                    if (value >= 0 && value <= 23)
                        date = new DateTime(this.GetDateValue(left, TimeDelimiterType.Year), this.GetDateValue(left, TimeDelimiterType.Month), this.GetDateValue(left, TimeDelimiterType.Day), value, 0, 0);
                    break;
                case TimeDelimiterType.Minute:
                    if (value >= 0 && value <= 59)
                        date = new DateTime(this.GetDateValue(left, TimeDelimiterType.Year), this.GetDateValue(left, TimeDelimiterType.Month), this.GetDateValue(left, TimeDelimiterType.Day), this.GetDateValue(left, TimeDelimiterType.Hour), value, 0);
                    break;
                case TimeDelimiterType.Second:
                    if (value >= 0 && value <= 59)
                        date = new DateTime(this.GetDateValue(left, TimeDelimiterType.Year), this.GetDateValue(left, TimeDelimiterType.Month), this.GetDateValue(left, TimeDelimiterType.Day), this.GetDateValue(left, TimeDelimiterType.Hour), this.GetDateValue(left, TimeDelimiterType.Minute), value);
                    break;
            }
            return date;
        }

        /// <summary>
        /// Every label is treated as 40 pixels wide, whatever its text.
        /// </summary>
        private static double GetLabelWidth(string label)
        {
            return 40.0;
        }

        /// <summary>
        /// Returns the next finer field; Second and any other type map to Default.
        /// </summary>
        private static TimeDelimiterType GetSubtype(TimeDelimiterType type)
        {
            switch (type)
            {
                case TimeDelimiterType.Year:
                    return TimeDelimiterType.Month;
                case TimeDelimiterType.Month:
                    return TimeDelimiterType.Day;
                case TimeDelimiterType.Day:
                    return TimeDelimiterType.Hour;
                case TimeDelimiterType.Hour:
                    return TimeDelimiterType.Minute;
                case TimeDelimiterType.Minute:
                    return TimeDelimiterType.Second;
            }
            return TimeDelimiterType.Default;
        }

        private string FormatShortDate(DateTime dt)
        {
            if (CultureUtility.IsMonthStartingPattern())
                return CultureUtility.ToString(dt, "MMM dd, yyyy");
            return CultureUtility.ToString(dt, "dd/MMM/yyyy");
        }

        /// <summary>
        /// Renders the field through CultureUtility; minute labels get a trailing apostrophe, so
        /// minute 5 reads 05'.
        /// </summary>
        private  static string FormatDate(DateTime dt, TimeDelimiterType type)
        {
            string format = TimeScaleGenerator.GetDateFormat(type);
            string result = CultureUtility.ToString(dt, format);
            switch (type)
            {
                case TimeDelimiterType.Minute:
                    result += "'";
                    break;
                case TimeDelimiterType.Hour:
                    break;
                case TimeDelimiterType.Second:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Month through Second have fixed division counts. Any other type, Year included, divides
        /// NetWidth by a label width of at least 40, rounds up, and caps the result at the bar
        /// count, so 600 pixels over 100 bars gives 15.
        /// </summary>
        private int GetMaxDivisions(double width, int left, int right, TimeDelimiterType type)
        {
            switch (type)
            {
                case TimeDelimiterType.Month:
                    return 12;
                case TimeDelimiterType.Day:
                    return 31;
                case TimeDelimiterType.Hour:
                    return 24;
                case TimeDelimiterType.Minute:
                    return 60;
                case TimeDelimiterType.Second:
                    return 60;
                default:
                    string text = TimeScaleGenerator.FormatDate(DateTime.Now, type);
                    double labelWidth = Math.Max(40, GetLabelWidth(text));
                    double netWidth = _FrameCtx.NetWidth;
                    int val = (int)Math.Ceiling(netWidth / labelWidth);
                    return Math.Min(right - left + 1, val);
            }
        }

        private int GetMaxDivisions(int left, int right, TimeDelimiterType type)
        {
            double width = _FrameCtx.Fx(right) - _FrameCtx.Fx(left);
            return GetMaxDivisions(width, left, right, type);
        }

        private static string GetDateFormat(TimeDelimiterType type)
        {
            switch (type)
            {
                case TimeDelimiterType.Year:
                    return "yyyy";
                case TimeDelimiterType.Month:
                    return "MM";
                case TimeDelimiterType.Day:
                    return "dd";
                case TimeDelimiterType.Hour:
                    return "HH";
                case TimeDelimiterType.Minute:
                    return "mm";
                case TimeDelimiterType.Second:
                    return "ss";
            }
            return null;
        }

        /// <summary>
        /// Scans forward from left while the field is below value and returns the first bar equal
        /// to it. On a miss it returns a negative value. The scan assumes the field
        /// does not decrease across the range.
        /// </summary>
        private int GetDateIndex(int left, int right, int value, TimeDelimiterType type)
        {
            // Example: scanning from bar 10 for a value the bars skip over, bar 13 holds a larger
            // value. The loop then stops with index 14 and returns -15. Running past right returns
            // -(right + 2).
            int index = left;
            int prev = int.MinValue;
            while (prev < value && index <= right)
            {
                prev = this.GetDateValue(index, type);
                if (prev == value)
                    return index;
                index++;
            }
            return -index - 1;
        }

        /// <summary>
        /// Reads the requested field from bar index's date; Default and any other type give 0.
        /// </summary>
        private int GetDateValue(int index, TimeDelimiterType type)
        {
            var dt = _FrameCtx.Proxy.GetDateTime(index);
            switch (type)
            {
                case TimeDelimiterType.Year:
                    return (dt).Year;
                case TimeDelimiterType.Month:
                    return (dt).Month;
                case TimeDelimiterType.Day:
                    return (dt).Day;
                case TimeDelimiterType.Hour:
                    return (dt).Hour;
                case TimeDelimiterType.Minute:
                    return (dt).Minute;
                case TimeDelimiterType.Second:
                    return (dt).Second;
            }
            return 0;
        }

        /// <summary>
        /// The delimiter is stored with a y offset of 0, and the collection's accept or reject
        /// decision is returned.
        /// </summary>
        private bool AddInterval(int index, string label, double x, double width, int deep, TimeDelimiterType type)
        {
            return _Delimiters.Add(new TimeDelimiter(index, label, x, 0, width, deep, type));
        }
    }
}
