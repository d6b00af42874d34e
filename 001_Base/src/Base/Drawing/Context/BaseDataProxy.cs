/*
 * Abstract indexed access to a frame's price records by position, by position and field, by time
 * and by key, plus a download-in-progress flag. IBoardContext reads that flag through the frame's
 * Proxy and skips amplitude recomputes while it is set. The contexts use UpperBound as the last
 * index when they scan the full range.
 */
using System;

using Base.DataSet.Historic;

namespace Base.Drawing.Context
{
    /// <summary>
    /// Provides access to the price records shown by a frame.
    /// </summary>
    abstract class BaseDataProxy
    {
        #region Properties (8)

        public abstract bool IsValid { get; }
        public abstract bool IsMinute { get; }
        public abstract bool IsMin { get; }
        public abstract bool HasChangedSymbol { get; }
        public abstract int RecordCount { get; }
        public abstract int UpperBound { get; }

        public abstract HistoricRecord this[int index] { get; }
        public abstract double this[int index, int field] { get; }

        public bool IsDownloadInProgress { get; protected set; }

        #endregion Properties

        public abstract DateTime GetDateTime(int index);
        public abstract void ForEachRecord(int left, int right, Action<IComparable> action);
        public abstract long CalcVirtualTime(int index);
        public abstract double CalcVirtualIndex(DateTime dtIndex);
        public abstract int FindKey(uint value);
    }
}
