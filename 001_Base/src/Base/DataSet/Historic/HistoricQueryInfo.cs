/*
 * Typed view over a QueryDictionary describing a historic-series request: each property reads or
 * writes one dictionary key, and MMDataType translates between one-letter codes and
 * HistoricDataSetType. AdjustQueryInterval trims a date-range request so that a minute query
 * covers at most MaxIntradayMinuteDays days per unit.
 */
using System;

using Base.Util;
using Base.Services.Query;



using ZalmeLin.Chart.Pages.Models;
namespace Base.DataSet.Historic
{
    internal class HistoricQueryInfo : QueryDictionary
    {
        public string MMDataType
        {
            get { return ConvertDataTypeToMM(); }
            set { DataType = ConvertMMToDataType(value); }
        }
        public HistoricDataSetType DataType
        {
            // Getters unbox or cast the stored entry, so the key must already hold a value of the
            // property's type.
            get { return (HistoricDataSetType)this["QueryDataType"]; }
            set { this["QueryDataType"] = value; }
        }
        public int CompUnits
        {
            get { return (int)this["QueryUnits"]; }
            set { this["QueryUnits"] = value; }
        }
        public DateTime StartDate
        {
            get { return (DateTime)this["QueryStartDate"]; }
            set { this["QueryStartDate"] = value; }
        }

        public StockItem stockItem
        {
            get { return (StockItem)this["StockItem"]; }
            set { this["StockItem"] = value; }
        }

        public DateTime EndDate
        {
            get { return (DateTime)this["QueryEndDate"]; }
            set { this["QueryEndDate"] = value; }
        }

        public int BarsToLoad
        {
            get { return (int)this["QueryBarsToLoad"]; }
            set { this["QueryBarsToLoad"] = value; }
        }

        public HistoricQueryInfo()
        {
            // New queries are marked as historic-series content served by the remote service.
            ContentType = QueryContentType.HistoricSeries;
            Location = ServiceLocation.RemoteService;
        }

        private string ConvertDataTypeToMM()
        {
            return ConvertDataTypeToMM(DataType);
        }

        /// <summary>
        /// Codes are case-sensitive: lowercase m is minute, uppercase M is month. Types without a
        /// code, such as Undefined, give null.
        /// </summary>
        static public string ConvertDataTypeToMM(HistoricDataSetType dst)
        {
            switch (dst)
            {
                case HistoricDataSetType.Tick:
                    return "t";
                case HistoricDataSetType.Minute:
                    return "m";
                case HistoricDataSetType.Day:
                    return "d";
                case HistoricDataSetType.Week:
                    return "w";
                case HistoricDataSetType.Month:
                    return "M";
                case HistoricDataSetType.Year:
                    return "Y";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Any unknown code, null included, maps to Undefined.
        /// </summary>
        private HistoricDataSetType ConvertMMToDataType(string compType)
        {
            switch (compType)
            {
                case "t":
                    return HistoricDataSetType.Tick;
                case "m":
                    return HistoricDataSetType.Minute;
                case "d":
                    return HistoricDataSetType.Day;
                case "w":
                    return HistoricDataSetType.Week;
                case "M":
                    return HistoricDataSetType.Month;
                case "Y":
                    return HistoricDataSetType.Year;
                default:
                    return HistoricDataSetType.Undefined;
            }
        }

        /// <summary>
        /// Days of minute data allowed per unit in AdjustQueryInterval; shared by all instances.
        /// </summary>
        public static int MaxIntradayMinuteDays = 6;

        public void AdjustQueryInterval()
        {
            // Only ByDateRange queries are changed; other modes keep their dates.
            switch (QueryMode)
            {
                case LocalQueryMode.ByDateRange:
                    TimeSpan delta = EndDate - StartDate;
                    HistoricDataSetType type = DataType;
                    if (type == HistoricDataSetType.Minute)
                    {
                        // The cap scales with the unit count. Example: CompUnits 5 gives 30 days,
                        // so a 45-day range keeps only the last 30 days before EndDate.
                        int maxdays = MaxIntradayMinuteDays * CompUnits;
                        TimeSpan MaxTimeSpan = new TimeSpan(maxdays, 0, 0, 0);
                        if (delta > MaxTimeSpan) delta = MaxTimeSpan;
                    }                        
                    // Keeps the span but anchors it to the end date, so the stored start date may move.
                    StartDate = EndDate - delta;
                    break;

                default:
                    break;
            }
        }
    }
}
