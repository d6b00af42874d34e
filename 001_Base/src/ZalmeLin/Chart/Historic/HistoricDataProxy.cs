/*
 * Serves historic records to the chart frame by delegating every read to a HistoricDataSet
 * consumer and fetching data through a socket producer that is created on demand. StartQuery
 * builds or redefines the consumer and starts a download. Producer callbacks then clear the
 * download flag and report to the FrameContext that data was loaded, updated or failed.
 * InitializeContext must run first, because the callbacks and CloseChange use the frame context.
 * The data accessors need a successful StartQuery because they read the consumer directly.
 * CalcVirtualTime and CalcVirtualIndex extrapolate beyond the loaded range from the average bar
 * period.
 */
using Base.Drawing.Context;
using Base.DataSet.Historic;
using Base.Services.Socket.Historic;
using Base.Maths.Formulas.Base;
using System;
using Base.DataSet.Producer;
using Base.Services;
using ZalmeLin.Chart.Pages.Chart;
using Base.DataSet.Consumer;
using Base.DataSet;
using Base.App;

namespace ZalmeLin.Chart.Historic {
    internal sealed class HistoricDataProxy : BaseDataProxy, IDataConsumer, IAppControl {
        private FrameContext _frameCtx;
        /// <summary>
        /// Starts true, so the first load counts as a new symbol; StartQuery recomputes it whenever
        /// the consumer is reused.
        /// </summary>
        private bool _hasChangedSymbol = true;
        private HistoricDataSet _consumer;
        private SocketHistoricProductor _productor;

        public HistoricDataSet HistoricSet {
            get {
                return _consumer;
            }
        }

        public override bool HasChangedSymbol {
            get {
                return _hasChangedSymbol;
            }
        }

        public override bool IsMinute {
            get {
                return _consumer.IsMinute;
            }
        }
        public override bool IsMin {
            get {
                return _consumer.IsMin;
            }
        }

        public override double this[int index, int field] {
            get {
                return _consumer[index, field];
            }
        }

        public override bool IsValid {
            get {
                return _productor != null && _consumer != null;
            }
        }

        public override int UpperBound {
            get {
                return _consumer.UpperBound;
            }
        }

        public override int RecordCount {
            get {
                return _consumer.RecordCount;
            }
        }

        public override HistoricRecord this[int index] {
            get {
                return _consumer[index];
            }
        }

        public override DateTime GetDateTime(int index) {
            return _consumer.TimeSerial.DateTime(index);
        }

        /// <summary>
        /// Registers this proxy with the frame so the frame reads records through it; this must
        /// happen before any query.
        /// </summary>
        public void InitializeContext(FrameContext frameContext) {
            _frameCtx = frameContext;
            _frameCtx.SetProxy(this);
        }

        public override int FindKey(uint value) {
            return _consumer.FindKey(value);
        }
        public void CloseChange() {
            _frameCtx.Master.ComputeFrameAmplitude();
        }
        public override void ForEachRecord(int left, int right, Action<IComparable> action) {
            _consumer.ForEach(left, right, action);
        }
        /// <summary>
        /// Maps an index outside the loaded records to ticks by stepping whole average periods from
        /// the first or last record. With FirstTime 1000, LastTime 2000 and 5 records the period is
        /// 200, so index -2 gives 600, and with UpperBound 4, index 6 gives 2400. With zero or one
        /// record it returns 0.
        /// </summary>
        public override long CalcVirtualTime(int index) {
            if(RecordCount <= 1) {
                return 0;
            }
            double avgPeriod = AveragePeriod();
            if(index < 0) {
                avgPeriod *= Math.Abs(index);
                return (long)(_consumer.FirstTime.Ticks - avgPeriod);
            }
            else {
                avgPeriod *= (index - UpperBound);
                return (long)(_consumer.LastTime.Ticks + avgPeriod);
            }
        }
        /// <summary>
        /// Inverse of CalcVirtualTime. A time before the first record gives a negative fractional
        /// index, and any other time is measured from the last record. With the numbers above, 1600
        /// ticks gives 4 + (-400 / 200) = 2.
        /// </summary>
        public override double CalcVirtualIndex(DateTime dtIndex) {
            if(RecordCount <= 1) {
                return 0;
            }
            double avgPeriod = AveragePeriod();
            DateTime firstTime = _consumer.FirstTime;
            DateTime lastTime = _consumer.LastTime;
            if(dtIndex.Ticks < firstTime.Ticks) {
                return (dtIndex.Ticks - firstTime.Ticks) / avgPeriod;
            }
            else {
                return UpperBound + (dtIndex.Ticks - lastTime.Ticks) / avgPeriod;
            }
        }

        /// <summary>
        /// Divides the first-to-last tick span by RecordCount as long integers before widening to
        /// double; both callers here return early when RecordCount &lt;= 1.
        /// </summary>
        internal double AveragePeriod() {
            return (_consumer.LastTime.Ticks - _consumer.FirstTime.Ticks) / RecordCount;
        }

        #region IDataConsumer Members

        public void RegisterProductor(IDataProductor productor) {
        }

        public void UnregisterProductor(IDataProductor productor) {
        }

        /// <summary>
        /// End of stream ends the download and hands the consumer's model to the frame as fully
        /// loaded; every other state is forwarded as an incremental update.
        /// </summary>
        public void ProductorDataEvent(IDataProductor productor, OperationInfo opInfo) {
            if(opInfo.ProductorState == OperationInfo.PrimaryProductorState.EOS) {
                IsDownloadInProgress = false;
                _frameCtx.MainHistoricLoaded(this, _consumer.ModelInfo);
            }
            else {
                _frameCtx.MainHistoricUpdated(opInfo);
            }
        }

        #endregion IDataConsumer Members

        /// <summary>
        /// inicia o processamento e geracao de eventos para que os consumidores resgistrados se atualizem
        /// </summary>
        internal bool StartQuery(HistoricModelInfo model) {
            // On the first query, this creates the data set for the model or returns false if that
            // fails, then registers this proxy for its events.
            if(_consumer == null) {
                HistoricDataSet eidt_consumer = HistoricUtil.Create(model);
                if(eidt_consumer == null) {
                    return false;
                }

                eidt_consumer.Create(model);
                eidt_consumer.RegisterConsumer(this);
                if(eidt_consumer.IsMin)
                    model.Layout = HistoricLayout.Lineal;
                _hasChangedSymbol = true;
                _consumer = eidt_consumer;
            }
            else {
                // When the consumer is reused, the symbol counts as changed unless the new model
                // shares it with the previous one, and old records are dropped before the new
                // model is applied.
                _hasChangedSymbol = !model.IsSharingSymbol((HistoricModelInfo)_consumer.ModelInfo);
                _consumer.RecordCount = 0;
                _consumer.DefineModel(model);
            }
            // Applied on both paths, so any data set whose IsMin is true uses the linear layout.
            if(_consumer.IsMin)
                model.Layout = HistoricLayout.Lineal;
            // An empty model still returns true but starts no download and leaves
            // IsDownloadInProgress unchanged.
            if(!model.IsEmpty()) {
                IsDownloadInProgress = true;
                startQuery(model);
            }
            return true;
        }
        public void Pause() {
            if(_productor != null) {
                _productor.Pause();
            }
        }

        internal void startQuery(HistoricModelInfo model) {
            // The producer and the static FeedException subscription are set up together, once;
            // AppNotifyExit undoes both, so a later query recreates them.
            if(_productor == null) {
                _productor = new SocketHistoricProductor();
                BaseProductor.FeedException += OnPrimaryException;
            }
            _productor.StartQuery(model.QueryInfo as HistoricQueryInfo);
        }

        public void LoadMore() {
            // Does nothing until a download has created the producer.
            if(_productor == null) {
                return;
            }

            _productor.RequeryMore();
        }

        #region IAppMiniSchema Members

        /// <summary>
        /// A feed failure raised through the static BaseProductor event ends the download state and
        /// is reported to the frame.
        /// </summary>
        private void OnPrimaryException(object sender, ExceptionEventArgs e) {
            IsDownloadInProgress = false;
            _frameCtx.MainHistoricFailed(e);
        }
        /// <summary>
        /// 更新最后一个k线
        /// </summary>
        public void QueryUpdate() {
            // Unlike Pause and LoadMore, this has no producer check, so a query must have started
            // first.
            _productor.QueryUpdate();
        }
        /// <summary>
        /// 重新下载历史数据
        /// </summary>
        public void Requery() {
            // Same precondition as QueryUpdate: the producer must already exist.
            _productor.Requery();
        }
        public void AppNotifyExit(object sender, EventArgs e) {
            // The null check makes repeated exit notifications harmless and pairs the
            // unsubscription with the single subscription in startQuery.
            if(_productor != null) {
                BaseProductor.FeedException -= OnPrimaryException;
                _productor.Destroy();
                _productor = null;
            }
        }
        #endregion /* IAppMiniSchema members. */
    }
}
