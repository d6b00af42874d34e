/*
 * Keeps a bar series (time, open, high, low, close, volume, amount, open interest) in a column
 * Table and keeps it current. An InitialLoad event from a producer replaces all bars, while a
 * RealtimeUpdate event merges a batch by time bucket, inserting, overwriting or appending; both
 * paths refresh compilerInput and send a new OperationInfo to registered consumers. UpdateHistory
 * folds one quote into the last bar or asks the history manager to query again. Reads through the
 * record indexer share one scratch HistoricRecord, so values must be copied before the next read.
 */
using System;
using Base.Tables;
using Base.Util;
using Base.DataSet.Consumer;
using Base.DataSet.Producer;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart;

namespace Base.DataSet.Historic
{
    public class ChartPeriodBase
    {
        internal HistoricDataSetType Type;
        public int Period;

        public ChartPeriodBase(HistoricDataSetType t, int p)
        {
            Type = t; Period = p;
        }

        /// <summary>
        /// True only for the Minute type with period -1, which is also the default period of
        /// HistoricDataSet.
        /// </summary>
        public bool IsMin()
        {
            return Type == HistoricDataSetType.Minute &&
                Period == -1;
        }

        public bool Equal(ChartPeriodBase p)
        {
            return p.Type == Type && p.Period == Period;
        }
    }

    internal abstract class HistoricDataSet : TimeDataSet
    {
        /// <summary>
        /// Columns created once in OnDefineModel; they are indexed in step with TimeSerial and
        /// RecordCount.
        /// </summary>
        public DataSerial open, high, low, close, vol, amount, oi;

        public double this[int index, int field]
        {
            get
            {
                return Store[index, field];
            }
        }

        /// <summary>
        /// Compares raw close and open at index i; equal values count as not up.
        /// </summary>
        public bool isUp(int i)
        {
            return close[i] > open[i];
        }
        private bool initLoaded = false;

        public HistoricDataSetType HistoricType { get { return period.Type; } }

        public bool IsMin { get { return period.IsMin(); } }
        public CompilerInput compilerInput;
        public ChartPeriodBase period = new ChartPeriodBase(HistoricDataSetType.Minute, -1);

        public HistoricDataSet()
        {
        }

        protected override void OnDefineModel(DataSetModelInfo info)
        {
            // The query info must be a HistoricQueryInfo; its data type and unit count become the
            // chart period.
            HistoricQueryInfo q = info.QueryInfo as HistoricQueryInfo;

            this.period.Type = q.DataType;
            this.period.Period = q.CompUnits;

            // Storage and columns are built only on the first definition; a later call keeps the
            // existing columns and bars and updates only the period, stock identity and query
            // state.
            if (Store == null)
            {
                Store = new Table();
                Store.CopyOnResize = true;
                Store.IsFixedRowCount = info.IsFixedSize;
                TimeSerial = AddSerial("KeyTime", true);
                open = AddSerial("KeyOpen", false);
                high = AddSerial("KeyHigh", false);
                low = AddSerial("KeyLow", false);
                close = AddSerial("KeyClose", false);
                vol = AddSerial("KeyVolume", false);
                amount = AddSerial("KeyAmount", false);
                oi = AddSerial("KeyOpenInt", false);
            }
            compilerInput.stock.Code = q.stockItem.Code;
            compilerInput.stock.Market = q.stockItem.Exchange.Market;
            // Resetting to the file-time epoch lets the next newer quote pass the lastQueryTime
            // check in UpdateHistory.
            lastQueryTime = DateTime.FromFileTimeUtc(0);
            initLoaded = false;
        }

        internal override void OnProductorDataEvent(IDataProductor productor, OperationInfo opInfo)
        {
            // Only InitialLoad and RealtimeUpdate are handled; other states are ignored.
            switch (opInfo.ProductorState)
            {
                case OperationInfo.PrimaryProductorState.InitialLoad:
                    OnInitialLoad(opInfo);
                    break;
                case OperationInfo.PrimaryProductorState.RealtimeUpdate:
                    OnRealtimeUpdate(opInfo);
                    break;
            }
        }

        private void OnInitialLoad(OperationInfo opInfo)
        {
            // Existing bars are dropped before the batch is appended; consumers get an EOS event
            // (same value as RESET) whose AppendCount is the whole batch.
            RemoveRecords();
            OperationInfo oi = new OperationInfo(this);
            oi.ProductorState = OperationInfo.PrimaryProductorState.EOS;
            oi.Data = opInfo.Data;

            HistoricRecordCollection hrc = opInfo.Data as HistoricRecordCollection;
            oi.LocalMax = hrc.LocalMax;
            oi.LocalMin = hrc.LocalMin;
            oi.AppendCount = hrc.Count;
            this.Store.Capacity = Math.Max(this.Store.Capacity, hrc.Count);
            Append(hrc);
            initLoaded = true;
            UpdateInput();

            Trend = DataSetTrend.Equal;
            NotifyConsumersDataEventDirect(oi);
        }

        private void OnRealtimeUpdate(OperationInfo opInfo)
        {
            // Merges need a loaded series: updates that arrive before the initial load, and empty
            // batches, are dropped.
            if (RecordCount == 0)
                return;

            HistoricRecordCollection hrc = opInfo.Data as HistoricRecordCollection;
            if (hrc.Count == 0)
                return;

            OperationInfo oi = new OperationInfo(this);
            oi.ProductorState = OperationInfo.PrimaryProductorState.RealtimeUpdate;
            oi.Data = hrc;

            bool IsMinuteDaily = (HistoricType == HistoricDataSetType.Minute || HistoricType == HistoricDataSetType.Tick);

            #region Identify To process the case: Daily bar version of the series must be re-created
            oi.LocalMax = hrc.LocalMax;
            oi.LocalMin = hrc.LocalMin;
            // A multi-bar batch on a minute or tick series whose first and last bars fall on
            // different days of the year sets the day-change flag.
            if (hrc.Count > 1 && this.RecordCount > 0)
            {
                int cday = hrc[0].DateTime.DayOfYear;
                int nday = hrc[hrc.Count - 1].DateTime.DayOfYear;

                oi.IsDayChanged = (IsMinuteDaily) && (cday != nday);
            }
            #endregion

            if (RecordCount == 0)
            {// The basic operation to create an abstract version
                oi.AppendCount = hrc.Count;
                this.Store.Capacity = Math.Max(this.Store.Capacity, hrc.Count + 128);
                Append(hrc);
                Trend = DataSetTrend.Equal;
            }
            else
            {// new data condition
                // The close is read into a local before the next indexer read overwrites the
                // shared record.
                var oldClose = this.LastRecord.Close;
                HistoricRecord newr = hrc[hrc.Count - 1];

                // If even the newest incoming bar is no later than the first stored bar, the whole
                // batch is treated as older history and shifted in at the head.
                if (newr.DateTime <= this.FirstRecord.DateTime)
                {
                    this.InsertAtHead(hrc, hrc.Count);
                    oi.InsertCount = hrc.Count;
                }
                else
                {
                    this.Trend = TrendComputer.ComputeTrend(newr.Close, oldClose);
                    // Walks back from the end to the first stored bar whose time bucket is at or
                    // after the batch's first bar. Example: stored keys 10, 11, 12 and incoming
                    // 12, 13 give start 2; incoming 12 overwrites index 2 (UpdatedCount 1) and 13
                    // is appended (AppendCount 1).
                    int start = this.UpperBound + 1;

                    while (start > 0 && GETimeframe(this[start - 1], hrc[0]))
                        start--;

                    for (int j = 0; j < hrc.Count; j++)
                    {
                        if (start + j <= this.UpperBound)
                        {
                            // A position inside the stored range is overwritten only when the time
                            // buckets match; otherwise that incoming bar is skipped.
                            if (EQTimeframe(this[start + j], hrc[j]))
                            {
                                this[start + j] = hrc[j];
                                oi.UpdatedCount++;
                            }
                        }
                        else
                        {
                            this.Append(hrc[j]);
                            oi.AppendCount++;
                        }
                    }
                }
            }
            // Consumers are notified only when at least one bar was inserted, updated or appended.
            UpdateInput();
            if (oi.UpdatedCount > 0 || oi.AppendCount > 0 || oi.InsertCount > 0)
                NotifyConsumersDataEventDirect(oi);

        }

        private void UpdateInput()
        {
            // Rerun after each load and merge so the compiler sees the current record count and
            // column buffers.
            compilerInput.DataCount = RecordCount;
            compilerInput.Open = open.value;
            compilerInput.High = high.value;
            compilerInput.Low = low.value;
            compilerInput.Close = close.value;
            compilerInput.Vol = vol.value;
            compilerInput.Amount = amount.value;
            compilerInput.OI = oi.value;
            compilerInput.Time = TimeSerial.Time;
        }

        public HistoricRecord _CurrentRecord = new HistoricRecord();

        public HistoricRecord FirstRecord { get { return this[0]; } }
        public HistoricRecord LastRecord { get { return this[UpperBound]; } }

        /// <summary>
        /// Grows capacity by 128 whenever it is full, then writes at the next free index before
        /// counting the row.
        /// </summary>
        protected internal void Append(HistoricRecord item)
        {
            if (RecordCount >= Capacity)
                Capacity += 128;

            this[RecordCount] = item;
            ++RecordCount;
        }
        internal void Append(HistoricRecordCollection items)
        {
            // Reserves room for the whole batch plus 128 up front so the single-record Append does
            // not grow repeatedly.
            if (RecordCount + items.Count >= Capacity)
                Capacity = RecordCount + items.Count + 128;

            foreach (HistoricRecord hr in items)
                Append(hr);
        }

        #region Insert history to header

        private void Move(int MoveCount)
        {
            // Every column, TimeSerial included, gets the same shift so rows stay aligned.
            open.Move(MoveCount, RecordCount);
            high.Move(MoveCount, RecordCount);
            low.Move(MoveCount, RecordCount);
            close.Move(MoveCount, RecordCount);
            vol.Move(MoveCount, RecordCount);
            amount.Move(MoveCount, RecordCount);
            oi.Move(MoveCount, RecordCount);
            this.TimeSerial.Move(MoveCount, RecordCount);
        }

        internal void InsertAtHead(HistoricRecordCollection items, int Count)
        {
            // Capacity is ensured before shifting; the first Count items then fill indexes 0 to
            // Count-1 and the record count rises by Count.
            if (RecordCount + items.Count >= Capacity)
                Capacity = RecordCount + items.Count + 128;
            Move(Count);
            for (int i = 0; i < Count; i++)
                this[i] = items[i];

            RecordCount += Count;
        }
        #endregion

        public HistoricRecord this[int index]
        {
            // Fills and returns the single _CurrentRecord instance, so each read overwrites the
            // last result. Volume passes through UInt64, which drops any fraction of a
            // non-negative value.
            get
            {
                this._CurrentRecord.Open = open[index];
                this._CurrentRecord.High = high[index];
                this._CurrentRecord.Low = low[index];
                this._CurrentRecord.Close = close[index];
                this._CurrentRecord.Volume = (float)(UInt64)vol[index];
                this._CurrentRecord.Oi = oi[index];
                this._CurrentRecord.Amount = amount[index];
                this._CurrentRecord.dateTime = TimeSerial.GetTime(index);
                return this._CurrentRecord;
            }
            set
            {
                open[index] = value.Open;
                high[index] = value.High;
                low[index] = value.Low;
                close[index] = value.Close;
                vol[index] = value.Volume;
                oi[index] = value.Oi;
                amount[index] = value.Amount;
                TimeSerial.SetTime(index, value.dateTime);
            }
        }

        public int FindKey(uint value)
        {
            // Linear scan of the raw time keys over filled rows; returns the first match or -1.
            uint[] keys = TimeSerial.Time;
            for (int i = 0; i < RecordCount; i++)
            {
                if (keys[i] == value) return i;
            }
            return -1;
        }
        public void ForEach(int left, int right, Action<IComparable> action)
        {
            // Locks on this instance; the action receives the shared record and must not keep it
            // past the call.
            lock (this)
                for (int i = left; i <= right; i++)
                    action(this[i]);

        }
        #region Down Binding (MCD/MCW/MCY for MC)

        public bool IsMinute { get { return HistoricType == HistoricDataSetType.Minute; } }
        private System.TimeSpan SpanDay = new System.TimeSpan(1, 0, 0, 0);
        private System.TimeSpan Span10Second = TimeSpan.FromSeconds(10);
        private System.TimeSpan Span5Second = TimeSpan.FromSeconds(5);
        DateTime lastQueryTime = DateTime.Now;

        private void NotifyRecordUpdate(HistoricRecord record)
        {
            OperationInfo oi = new OperationInfo(this);
            oi.ProductorState = OperationInfo.PrimaryProductorState.RealtimeUpdate;
            oi.LocalMax = record.High;
            oi.LocalMin = record.Low;
            oi.UpdatedCount = 1;

            NotifyConsumersDataEventDirect(oi);
        }

        /// <summary>
        /// Reports whether Time starts a new session relative to the first bar. Exchanges with
        /// TimePeriod 0 or less never do. A gap of at least one day counts, except on
        /// weekend-spanning exchanges where, before Exchange.Start[0] in minutes of the day, a
        /// Friday first bar followed by a Saturday or Monday time does not.
        /// </summary>
        private bool isNewDay(System.DateTime Time, ExchangeInfo Exchange)
        {
            if (Exchange.TimePeriod <= 0)
                return false;
            if ((Time - FirstTime) >= SpanDay)
            {
                if (Exchange.SpanWeekEnd)
                {
                    int minuteOfDay = Time.Hour * 60 + Time.Minute;
                    if (minuteOfDay >= Exchange.Start[0])
                        return true;
                    if (FirstTime.DayOfWeek == DayOfWeek.Friday)
                        if ((Time.DayOfWeek == DayOfWeek.Saturday) || (Time.DayOfWeek == DayOfWeek.Monday))
                            return false;
                    return true;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies a quote only when the series is loaded and the quote is for the queried stock.
        /// </summary>
        public void UpdateHistory(StockItem info)
        {
            HistoricQueryInfo q = ModelInfo.QueryInfo as HistoricQueryInfo;

            if (RecordCount == 0 || q.stockItem.ID != info.ID)
            {
                return;
            }

            HistoricRecord lr = this.LastRecord;
            if (IsMinute)
            {
                // A quote at or before the last minute bar is folded into it, using cumulative
                // volume and amount minus the LastV and LastA stored last time. Example:
                // cumulative volume 1500 with LastV 1200 adds 300 and sets LastV to 1500.
                if (info.DateTime <= lr.DateTime)
                {
                    float fv = info.Value[(byte)VCPIndex.VolumeIndex] - info.LastV;
                    float fa = info.Value[(byte)VCPIndex.AmountIndex] - info.LastA;
                    if (fv > 0)
                    {
                        lr.Amount += fa;
                        lr.Volume += fv;

                        info.LastA = info.Value[(byte)VCPIndex.AmountIndex];
                        info.LastV = info.Value[(byte)VCPIndex.VolumeIndex];

                        float v = info.Value[(byte)VCPIndex.PriceIndex];
                        if (lr.High < v)
                            lr.High = v;
                        else if (lr.Low > v)
                            lr.Low = v;

                        lr.Close = v;
                        // lr is the shared scratch record, so the edited bar must be written back
                        // through the indexer.
                        this[RecordCount - 1] = lr;

                        NotifyRecordUpdate(lr);
                    }
                    else
                    {
                        // With no new volume, consumers are told only when the quote flags a close
                        // change.
                        if (info.CloseChange)
                            NotifyRecordUpdate(lr);
                    }
                }
                else if (StockItemBase.LoginOK && info.DateTime > lastQueryTime)
                {
                    // A newer quote triggers at most one query per 10 seconds of quote time, and
                    // only when logged in; the minute chart re-queries fully when the bar count
                    // reaches the exchange's TotalCount, a new day begins or no volume has been
                    // recorded yet, and otherwise requests an incremental update.
                    if (IsMin)
                    {
                        if (this.RecordCount >= info.Exchange.TotalCount || isNewDay(info.DateTime, info.Exchange) || info.LastV == 0)
                        {
                            lastQueryTime = info.DateTime + Span10Second; 
                            ZalmeLin.Models.DatamodelsManager.Current.HstManager.Requery();
                            return;
                        }
                    }
                    lastQueryTime = info.DateTime + Span10Second;
                    ZalmeLin.Models.DatamodelsManager.Current.HstManager.QueryUpdate();
                }
            }
            else
            {
                switch (HistoricType)
                {
                    case HistoricDataSetType.Day:
                    case HistoricDataSetType.Week:
                    case HistoricDataSetType.Month:
                        // Day, week and month series treat a quote earlier than one day after the
                        // last bar's time as part of that bar; other types are left unchanged.
                        if (info.DateTime < (this.LastRecord.DateTime + SpanDay))
                        {
                            float v = info.Value[(byte)VCPIndex.VolumeIndex];
                            float a = info.Value[(byte)VCPIndex.AmountIndex];
                            // For the two listed market codes, volume and amount are divided by
                            // 100 before comparing with LastV.
                            float adj = (info.Exchange.Market == 18515 
                                || info.Exchange.Market == 23123) ? 100 : 1;
                            if (adj != 1)
                            {
                                v = v / adj;
                                a = a / adj;
                            }

                            // A quote with no volume increase changes nothing, including close,
                            // open interest and high or low.
                            if (v <= info.LastV)
                                return;

                            lr.Volume += v - info.LastV;
                            lr.Amount += a - info.LastA;
                            info.LastV = v;
                            info.LastA = a;
                            lr.Oi = info.Value[(byte)VCPIndex.OpenInterestIndex];
                            lr.Close = info.Value[(byte)VCPIndex.PriceIndex];
                            if (lr.Close < lr.Low)
                                lr.Low = lr.Close;
                            else if (lr.Close > lr.High)
                                lr.High = lr.Close;

                            this[RecordCount - 1] = lr;
                            NotifyRecordUpdate(lr);
                        }
                        else
                        {
                            if (StockItemBase.LoginOK)
                                ZalmeLin.Models.DatamodelsManager.Current.HstManager.QueryUpdate();
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
