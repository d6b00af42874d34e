/*
 * A single bar: a raw time value plus float prices, volume, amount and open interest, ordered by
 * converted time.
 */
using System;
using ZalmeLin.Chart.Pages.Models;

namespace Base.DataSet.Historic
{
    internal class HistoricRecord : IComparable
    {
#region Data Members
        public uint dateTime;
        public float Open;
        public float Close;
        public float High;
        public float Low;
        public float Volume;
        public float Amount;
        public float Oi;

#endregion
#region Operations
        public DateTime DateTime
        {
            get { return StockItem.Time_tToDateTime(dateTime); }
        }

        public void Increase()
        {
            // Adds Low to Open, High and Close; Low itself stays as it is.
            Open += Low;
            High += Low;
            Close += Low;
        }
#endregion Operations

#region IComparable Members

        public int CompareTo(object obj)
        {
            // obj must be a HistoricRecord.
            return this.DateTime.CompareTo((obj as HistoricRecord).DateTime);
        }

        #endregion
    }
}
