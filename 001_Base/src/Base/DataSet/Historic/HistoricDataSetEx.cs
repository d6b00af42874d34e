using System;
using Base.Tables;
using Base.Util;
using Base.DataSet.Consumer;
using Base.DataSet.Producer;

namespace Base.DataSet.Historic
{
    internal class HistoricDataSetEx : HistoricDataSet
    {
        public HistoricDataSetEx(HistoricModelInfo info)
        {
            DefineModel(info);
        }

        /// <summary>
        /// Packs the date into decimal fields so bars in the same period compare equal, e.g.
        /// 2024-03-05 10:07 as minute becomes 202403051007.
        /// </summary>
        protected override double ToNumber(DateTime dt)
        {
            switch (HistoricType)
            {
                case HistoricDataSetType.Minute:
                    return (dt.Year * Math.Pow(10, 8) + dt.Month * Math.Pow(10, 6) + dt.Day * Math.Pow(10, 4) + dt.Hour * Math.Pow(10, 2) + dt.Minute);
                case HistoricDataSetType.Day:
                    return (dt.Year * Math.Pow(10, 8) + dt.Month * Math.Pow(10, 6) + dt.Day * Math.Pow(10, 4));
                case HistoricDataSetType.Week:
                    // Week keys use the date of the week's Monday, so all bars in one calendar
                    // week share a key, even when the week crosses a month or year boundary.
                    DateTime weekStart = dt.Date.AddDays(-(((int)dt.DayOfWeek + 6) % 7));
                    return (weekStart.Year * Math.Pow(10, 8) + weekStart.Month * Math.Pow(10, 6) + weekStart.Day * Math.Pow(10, 4));
                case HistoricDataSetType.Month:
                    return (dt.Year * Math.Pow(10, 8) + dt.Month * Math.Pow(10, 6));
                case HistoricDataSetType.Year:
                    return (dt.Year);
                default:
                    // Other types keep full-precision time, so only identical times match.
                    return dt.ToBinary();
            }
        }
    }
}
