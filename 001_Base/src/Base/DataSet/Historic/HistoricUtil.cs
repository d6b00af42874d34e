/*
 * Builds a HistoricDataSetEx, whose constructor defines the model, and parses chart layout names.
 */
using System;

namespace Base.DataSet.Historic
{
    public static class HistoricUtil
    {
        internal static HistoricDataSet Create(HistoricModelInfo info)
        {
            HistoricQueryInfo q = info.QueryInfo as HistoricQueryInfo;
            return new HistoricDataSetEx(info);
        }

        internal static HistoricLayout ParseChartLayout(string value)
        {
            HistoricLayout mode = HistoricLayout.None;
            // IsDefined matches names exactly; names that are not defined fall back to Mountain.
            if (Enum.IsDefined(mode.GetType(), value))
                return (HistoricLayout)Enum.Parse(mode.GetType(), value, true);
            return HistoricLayout.Mountain;
        }
    }
}
