/*
 * A record list that tracks the highest High and lowest Low of added records; an empty collection
 * reports infinities.
 */
using System;
using System.Collections.Generic;

namespace Base.DataSet.Historic
{
    internal class HistoricRecordCollection : List<HistoricRecord>
    {
        public double LocalMax { get; private set; }
        public double LocalMin { get; private set; }

        public HistoricRecordCollection()
        {
            LocalMin = double.PositiveInfinity;
            LocalMax = double.NegativeInfinity;
        }

        /// <summary>
        /// Hides List.Add, so only calls made through this collection type update the extremes.
        /// </summary>
        public new void Add(HistoricRecord historicRecord)
        {
            base.Add(historicRecord);
            LocalMax = Math.Max(historicRecord.High, LocalMax);
            LocalMin = Math.Min(historicRecord.Low, LocalMin);
        }
    }
}
