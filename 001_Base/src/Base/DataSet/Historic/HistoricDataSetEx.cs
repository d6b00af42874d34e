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
                    // Week keys use DayOfYear/7 but also include the month, so a week crossing a
                    // month boundary gets two keys.
                    return (dt.Year * Math.Pow(10, 8) + dt.Month * Math.Pow(10, 6) + (dt.DayOfYear / 7) * Math.Pow(10, 4));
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
