/*
 * Compiles formula definitions into auto-formula data sets and keeps their FormulaContexts in two
 * dictionaries keyed by the model object. Inherited and Comparative formulas go in as slaves, and
 * Screen formulas go in as boards with their own vertical range. CreateAutoFormulaDataSet compiles
 * and registers a context. StartUpdatingFormulaDataSet then binds it to the proxy's historic set
 * and starts calculation, and OnFormulaChanged marks contexts ready and relays updates. Destroying
 * a formula unhooks its handlers, destroys the data set and removes the entry. Each stage is
 * announced through the Created, Failed, Updated and Destroyed events.
 */
using Base.Context;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;
using Base.Maths.Formulas.Base;
using ZalmeLin.Chart.Pages.Chart;
using Base.App;
using System;
using System.Collections.Generic;

namespace ZalmeLin.Chart.Main {
    internal class FormulasManager {
        private FrameContext _frameCtx;

        public event EventHandler FormulaDataSetCreated, FormulaDataSetFailed;
        public event EventHandler FormulaDataSetUpdated;
        public event EventHandler FormulaDataSetDestroyed;
        public event EventHandler LogicFrameScrolledVertical;

        /// <summary>
        /// keyed by the HistoricDataSet that originated the Formula (this is the use case)
        /// </summary>
        private Dictionary<object, FormulaContext> _slaves = new Dictionary<object, FormulaContext>();
        /// <summary>
        /// the master formulas containing the fashionable candlestick type of formulas which must have only one instance per chart.
        /// keyed by the HistoricDataSet that originated the Formula (this is the use case)
        /// the dictionary is needed to implement the master-slave relationship by instance
        /// </summary>
        private Dictionary<object, FormulaContext> _formulas = new Dictionary<object, FormulaContext>();

        public FormulasManager(FrameContext frameCtx) {
            _frameCtx = frameCtx;
        }
        /// <summary>
        /// Static, so every manager instance shares this compiled-output slot and each compilation
        /// overwrites it.
        /// </summary>
        private static CompilerOutput formulaInfo;
        public void CreateAutoFormulaDataSet(Base.DataSet.Formula.FormulaModelInfo model) {
            if(model == null)
                return;
            Base.DataSet.Formula.FormulaQueryInfo queryInfo = new Base.DataSet.Formula.FormulaQueryInfo();
            queryInfo.Formula = model.Definition.Formula;
            Historic.HistoricDataProxy proxy = _frameCtx.Proxy as Historic.HistoricDataProxy;
            model.QueryInfo = queryInfo;

            Base.DataSet.Formula.FormulaDataSet fs;
            // The formula text is passed by ref and formulaInfo is filled in; a false result
            // raises FormulaDataSetFailed with the manager as sender and registers nothing.
            bool compiled = ZalmeLin.Common.FileUtils.formula.GetFormulaInfo(ref model.Definition.Formula, ref formulaInfo);
            if (compiled) {
                model.Definition.output = formulaInfo;
                fs = new Base.Maths.Formulas.Base.AutoFormula();
                fs.DefineModel(model);
            }
            else {
                if(FormulaDataSetFailed != null)
                    FormulaDataSetFailed(this, EventArgs.Empty);
                return;
            }

            // The model itself is the key, so registering the same model twice throws from
            // Dictionary.Add. Adjust modes other than these three create no context but still
            // raise FormulaDataSetCreated, with the model as sender.
            switch(model.AdjustMode) {
                case Base.DataSet.Formula.FormulaAdjustMode.Inherited:
                case Base.DataSet.Formula.FormulaAdjustMode.Comparative:
                    FormulaContext subfc = new FormulaContext(_frameCtx, fs, false);
                    _slaves.Add(model, subfc);
                    break;
                case Base.DataSet.Formula.FormulaAdjustMode.Screen:
                    FormulaContext fc = new FormulaContext(_frameCtx, fs, true);
                    // Only screen boards relay vertical scrolling, which is re-raised with the
                    // context as sender.
                    fc.LogicFrameScrolledVertical += new EventHandler(fc_LogicFrameScrolledVertical);
                    _formulas.Add(model, fc);
                    break;
            }
            if(FormulaDataSetCreated != null)
                FormulaDataSetCreated(model, EventArgs.Empty);
        }

        void fc_LogicFrameScrolledVertical(object sender, EventArgs e) {
            if(LogicFrameScrolledVertical != null)
                LogicFrameScrolledVertical(sender, e);
        }

        /// <summary>
        /// Unknown ids are ignored. The frame's proxy must be a HistoricDataProxy, whose historic
        /// set becomes the formula's provider, and the change handler is attached before Create is
        /// called.
        /// </summary>
        internal void StartUpdatingFormulaDataSet(object id) {
            FormulaContext fc = LocateFormulaInfo(id);
            if(fc == null)
                return;

            Historic.HistoricDataProxy proxy = _frameCtx.Proxy as Historic.HistoricDataProxy;
            Base.DataSet.Formula.FormulaDataSet fs = fc.Formula;
            Base.DataSet.Formula.FormulaModelInfo model = fc.Formula.ModelInfo as Base.DataSet.Formula.FormulaModelInfo;

            fs.FormulaValueChanged += OnFormulaChanged;
            model.Providers = proxy.HistoricSet;
            fs.Create(model);
        }

        private void OnFormulaChanged(object sender, EventArgs e) {
            // Changes that arrive while the main download runs are dropped. The sender is used as
            // the lookup key, so it must be the object the context was stored under.
            if(_frameCtx.Proxy.IsDownloadInProgress)
                return;

            object id = sender;
            FormulaContext fc = LocateFormulaInfo(id);
            if(fc == null)
                return;


            // A context that is still creating and has no records is not marked ready; a screen
            // board's Y range is first given 0 through CheckSetMax and CheckSetMin.
            if(fc.State == FormulaGlobalState.Creating && fc.Formula.RecordCount == 0) {
                if(_formulas.ContainsKey(id)) {
                    //specially for current price line display on , price axis
                    _formulas[id].YRange.CheckSetMax(0f);
                    _formulas[id].YRange.CheckSetMin(0f);
                }
                return;
            }

            // The event args must be FormulaEventArgs here. Only a Complete calculation of a
            // screen board recomputes that board's frame amplitude.
            FormulaEventArgs fe = e as FormulaEventArgs;
            if(fe.Mode == CalculateMode.Complete) {
                if(fc.AdjustMode == Base.DataSet.Formula.FormulaAdjustMode.Screen) {
                    _formulas[id].ComputeFrameAmplitude();
                }
            }

            fc.State = FormulaGlobalState.Ready;
            FireFormulaDataSetUpdated(id, e);
        }
        private void FireFormulaDataSetUpdated(object id, EventArgs e) {
            if(FormulaDataSetUpdated != null)
                FormulaDataSetUpdated(id, e);
        }

        /// <summary>
        /// Slaves are searched first. An unknown id yields null, whereas GetFormula and GetSlave
        /// throw KeyNotFoundException.
        /// </summary>
        public FormulaContext LocateFormulaInfo(object id) {
            if(_slaves.ContainsKey(id))
                return _slaves[id];
            if(_formulas.ContainsKey(id))
                return _formulas[id];
            return null;
        }

        public void DestroySlaves() {
            DestroyFormula(_slaves);
        }
        private void DestroyFormula(Dictionary<object, FormulaContext> dict) {
            // Keys are copied first because DestroyFormula(id) removes entries, and removing them
            // while enumerating the live key collection would throw.
            object[] keys = new object[dict.Keys.Count];
            dict.Keys.CopyTo(keys, 0);
            for(int i = 0; i < keys.Length; ++i) {
                DestroyFormula(keys[i]);
            }
            dict.Clear();
        }
        public void DestroyFormulas() {
            DestroyFormula(_slaves);
            DestroyFormula(_formulas);
        }
        public void DestroyFormula(object id) {
            // The id must be registered, since the context is used without a null check. Removing
            // handlers with new delegate instances works because delegates compare by target and
            // method. FormulaDataSetDestroyed fires before removal, so handlers can still locate
            // the entry.
            FormulaContext fc = LocateFormulaInfo(id);
            fc.LogicFrameScrolledVertical -= new EventHandler(fc_LogicFrameScrolledVertical);
            fc.Formula.FormulaValueChanged -= new EventHandler(OnFormulaChanged);
            fc.Formula.Destroy();
            if(FormulaDataSetDestroyed != null)
                FormulaDataSetDestroyed(id, EventArgs.Empty);
            if(_slaves.ContainsKey(id))
                _slaves.Remove(id);
            else if(_formulas.ContainsKey(id))
                _formulas.Remove(id);
        }
        public void ResetContextFormulas() {
            foreach(FormulaContext fc in _formulas.Values) {
                fc.ResetContext();
            }
        }
        public void ComputeAmplitudeFormulas() {
            // Locks the _formulas dictionary object while every screen board recomputes its
            // amplitude.
            lock(_formulas) {
                foreach(FormulaContext fc in _formulas.Values) {
                    fc.ComputeFrameAmplitude();
                }
            }
        }
        public void ForEachFormula(Action<IBoardContext> a) {
            foreach(IBoardContext fc in _formulas.Values)
                a(fc);
        }
        public void ForEachSlave(Action<IBoardContext> a) {
            foreach(IBoardContext fc in _slaves.Values)
                a(fc);
        }
        public FormulaContext GetFormula(object id) {
            return _formulas[id];
        }
        public FormulaContext GetSlave(object id) {
            return _slaves[id];
        }
        public bool IsSlave(object id) {
            return _slaves.ContainsKey(id);
        }
        public bool hasFormula(object id) {
            return _formulas.ContainsKey(id) || _slaves.ContainsKey(id);
        }

        /// <summary>
        /// Sums only screen-board heights, so slaves add nothing and an empty manager gives 0.
        /// </summary>
        public double CalculateTotalBoardsHeight() {
            double totalHeight = 0;
            foreach(object key in _formulas.Keys)
                totalHeight += _formulas[key].Height;

            return totalHeight;
        }
    }
}
