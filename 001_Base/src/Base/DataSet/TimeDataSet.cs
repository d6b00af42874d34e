/*
 * Adds a time serial to BaseDataSet and compares records by the time key from ToNumber, which is
 * ticks here and can be overridden to bucket times into bars.
 */
using System;
using Base.Tables;
using Base.DataSet.Historic;

namespace Base.DataSet
{
    internal abstract class TimeDataSet : BaseDataSet
    {
        public DataSerial TimeSerial;
        public DateTime FirstTime { get { return TimeSerial.DateTime(0); } }
        public DateTime LastTime { get { return TimeSerial.DateTime(UpperBound); } }

        /// <summary>
        /// Used by the real-time merge to find where an incoming batch begins.
        /// </summary>
        protected bool GETimeframe(HistoricRecord source, HistoricRecord dst)
        {
            return ToNumber(source.DateTime) >= ToNumber(dst.DateTime);
        }

        protected bool EQTimeframe(HistoricRecord source, HistoricRecord dst)
        {
            return ToNumber(source.DateTime) == ToNumber(dst.DateTime);
        }
        protected virtual double ToNumber(DateTime dt)
        {
            return dt.Ticks;
        }
    }
}
