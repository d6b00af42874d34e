using Base.Tables;
using Base.DataSet.Producer;
using Base.DataSet.Consumer;

namespace Base.DataSet
{
    /// <summary>
    /// This class stands for a nature series of objects, it's possible like Log/Historic/Hq list...
    /// </summary>
    internal abstract class BaseDataSet : ConsumerProductor
    {
        protected abstract void OnDefineModel(DataSetModelInfo info);

        /// <summary>
        /// The storage of the value
        /// </summary>
        internal Table Store { get; set; }

        /// <summary>
        /// This is the direction indication of the last record changes, it is very useful for presentation
        /// to give the color hints...
        /// </summary>
        private DataSetTrend trend;
        protected DataSetTrend Trend
        {
            set
            {
                trend = value;
            }
        }

        /// <summary>
        /// The best array size, this value is storage.Count-1
        /// </summary>
        public int UpperBound
        {
            // Returns -1 for an empty store; callers using it as an index must check RecordCount
            // first.
            get { return RecordCount - 1; }
        }

        public int RecordCount
        {
            get { return Store.RowCount; }
            set { Store.RowCount = value; }
        }

        /// <summary>
        /// The definition information of the data set in term of it's semantic rather than structure
        /// </summary>
        public DataSetModelInfo ModelInfo { get; private set; }

        /// <summary>
        /// The resolving state
        /// </summary>
        public LocalState State
        {
            get;
            protected set;
        }

        /// <summary>
        /// The capacity of the storage
        /// </summary>
        public int Capacity
        {
            get { return Store.Capacity; }
            set { Store.Capacity = value; }
        }

        /// <summary>
        /// The constuctor of the object
        /// </summary>
        protected BaseDataSet()
        {
            Trend = DataSetTrend.Equal;
            State = LocalState.NotReady;
        }

        /// <summary>
        /// Validate the definition of the data set (format/semantic/restriction) and
        /// apply the setting
        /// </summary>
        /// <param name="info">The data set information</param>
        public void DefineModel(DataSetModelInfo info)
        {
            // ModelInfo is stored before OnDefineModel so overrides can read it (FormulaDataSet
            // reads formulaModelInfo through it).
            ModelInfo = info;
            OnDefineModel(info);
        }

        /// <summary>
        /// Create the storage according to the given information
        /// </summary>
        /// <param name="info">The model information to create</param>
        public void Create(DataSetModelInfo info)
        {
            OnCreate(info);
        }

        /// <summary>
        /// Step by step create the data set
        /// </summary>
        protected virtual void OnCreate(DataSetModelInfo info)
        {
            // Fixed-row-count and capacity are set on the existing Store, so Store must already be
            // assigned before Create is called.
            this.Store.IsFixedRowCount = info.IsFixedSize;
            this.Store.Capacity = DataSetModelInfo.DefaultCapacity;
        }

        /// <summary>
        /// Check the real time value range of the given range of the output between [start, end]
        /// </summary>
        /// <param name="output">The output to check</param>
        /// <param name="start">The starting index of the value range</param>
        /// <param name="end">The ending index of the value range</param>
        public RangeInfo GetRangeInfo(FormulaOutputItem output, int start, int end)
        {
            return OnGetRangeInfo(output, start, end);
        }

        /// <summary>
        /// Scans source values over [start, end] after output.UpdateIndex may move start; a
        /// negative start leaves Max and Min at whatever RangeInfo was constructed with.
        /// </summary>
        protected virtual RangeInfo OnGetRangeInfo(FormulaOutputItem output, int start, int end)
        {
            DataSerial source = this.Store[output.Name];
            output.UpdateIndex(ref start);
            RangeInfo ri = new RangeInfo(start, end);
            if (start >= 0)
            {
                // generic algorithm of scanning range
                for (int i = start; i <= end; ++i)
                {
                    // Every index from start to end is read, so end must not pass UpperBound of
                    // the serial.
                    double val = source[i];
                    if (val > ri.Max)
                        ri.Max = val;

                    if (val < ri.Min)
                        ri.Min = val;
                }
            }

            return ri;
        }

        /// <summary>
        /// Reset the data set
        /// </summary>
        public void RemoveRecords()
        {
            // Only rows are cleared; serial definitions and capacity stay, so the set can be
            // refilled without redefining the model.
            this.Store.ClearRows();
        }

        public DataSerial this[string key]
        {
            get
            {
                return Store[key];
            }
        }

        public DataSerial GetSerial(int key)
        {
            return Store[key];
        }

        public DataSerial AddSerial(string key, bool isTime = false)
        {
            // Assigning under an existing key replaces that serial in the store; the new serial is
            // also returned so callers can keep a direct field reference.
            return Store[key] = new DataSerial(key, isTime);
        }
    }
}
