using Base.Services.Query;

namespace Base.DataSet
{
    public abstract class DataSetModelInfo
    {
        /// <summary>
        /// Shared mutable default used by OnCreate for every data set's initial capacity.
        /// </summary>
        public static int DefaultCapacity = 1448;
        internal QueryDictionary QueryInfo { get; set; }
        public bool IsFixedSize { get; private set; }
        public DataSetModelInfo(bool isFixedSize)
        {
            IsFixedSize = isFixedSize;
        }
    }

    /// <summary>
    /// The underlying information of the data change, typically this change is caused by
    /// a DATA/HQ push in some way.
    /// </summary>
    internal sealed class OperationInfo
    {
        public double LocalMin { get; internal set;}
        public double LocalMax { get; internal set;}
        public bool IsViolationChange { get; set; }
        internal bool IsDayChanged { set { isDayChanged = value; } }
        private bool isDayChanged;

        public int UpdatedCount { get; set; }
        public int AppendCount { get; internal set; }
        public int InsertCount { get; internal set; }

        /// <summary>
        /// Total rows touched; HistoricDataSet only notifies consumers when this would be non-zero.
        /// </summary>
        public int Count { get { return UpdatedCount + AppendCount + InsertCount; } }

        internal enum PrimaryProductorState
        {
            InitialLoad,
            RealtimeUpdate,
            None,
            EOS,
            // An initial load ends with every row new: for formulas that is a reset.
            RESET = EOS,
        }
        /// <summary>
        /// The data set that sends out this info
        /// </summary>
        public object DataSetId;
        public PrimaryProductorState ProductorState = PrimaryProductorState.None;

        /// <summary>
        /// The data set object poster's additional information
        /// </summary>
        public object Data { get; set; }

        public OperationInfo(object id)
        {
            DataSetId = id;
            Clear();
        }

        /// <summary>
        /// Reset the flag s to initial state
        /// </summary>
        public void Clear()
        {
            // Infinite bounds mean "no value seen", so any first Max/Min comparison replaces them.
            LocalMin = double.PositiveInfinity;
            LocalMax = double.NegativeInfinity;
            IsViolationChange = false;
            IsDayChanged = false;
            // All counts are reset here, so a reused instance starts from zero.
            InsertCount = 0;
            AppendCount = 0;
            UpdatedCount = 0;
        }
    }

    /// <summary>
    /// Represents the range info that can be queried from the data set
    /// </summary>
    internal sealed class RangeInfo
    {
        /// <summary>
        /// The animation start index of the data set, indicates where to set the blank
        /// </summary>
        public int Start { get; private set; }

        /// <summary>
        /// The animation end index of the data set, indicates where to start to old
        /// </summary>
        public int End { get; private set; }

        public double Max { get; internal set; }
        public double Min { get; internal set; }

        public RangeInfo(int start, int end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// True only for a flat range lying exactly at k, e.g. Min = Max = 0 with k = 0.
        /// </summary>
        public bool IsConstant(double k)
        {
            return (Min == Max) && (Min == k);
        }

        /// <summary>
        /// Takes source's indices but widens Max/Min to cover both ranges.
        /// </summary>
        public void CheckSet(RangeInfo source)
        {
            Start = source.Start;
            End = source.End;
            if (Max < source.Max)
                Max = source.Max;
            if (Min > source.Min)
                Min = source.Min;
        }

        public void Reset()
        {
            Start = End = 0;
            // Sentinels that any real value will replace on the first comparison.
            Max = -1e100;
            Min = 1e100;
        }
    }
}
