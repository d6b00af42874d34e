/*
 * Abstract formula data set whose output lines, inputs and display text all come from the compiled
 * definition held in its FormulaModelInfo. DefineModel supplies that model first; the sealed
 * OnDefineModel then builds a fresh Table and hands each output line to the subclass's OnInitLine.
 * AddProvider makes it a consumer of a HistoricDataSet, so that set's data events reach this one.
 */
using System;
using Base.Tables;
using Base.DataSet.Producer;
using Base.DataSet.Consumer;

namespace Base.DataSet.Formula
{
    /// <summary>
    /// This class stands for a nature series of objects, it's possible like Log/Historic/Hq list...
    /// </summary>
    internal abstract class FormulaDataSet : BaseDataSet
    {
        protected abstract void OnInitLine(FormulaOutputItem ld);
        #region Property Members

        /// <summary>
        /// Provides a read-only version of ModelInfo
        /// </summary>
        public FormulaModelInfo formulaModelInfo { get { return ModelInfo as FormulaModelInfo; } }
        /// <summary>
        /// Lines, the inputs and Display all read through formulaModelInfo, which is null until
        /// DefineModel has stored a FormulaModelInfo.
        /// </summary>
        public FormulaOutputItem[] Lines { get { return formulaModelInfo.Definition.output.Outputs; } } 
        
        protected FormulaInputItem[] _Inputs { 
            get 
            { 
                return formulaModelInfo.Definition.output.Inputs;
            }
        } 

        /// <summary>
        /// The definition of a compiled formula
        /// </summary>
        public FormulaInputItem[] CurrentParameters { get { return _Inputs; } }

        public string Display
        {
            get
            {
                // Example: code MA with input defaults 5 and 10 gives MA(5,10); with no inputs
                // only the code is returned.
                string ss = formulaModelInfo.Definition.Formula.Code;
                if (this._Inputs.Length > 0)
                {
                    ss += "(" + this._Inputs[0].Default.ToString();
                    for (int i = 1; i < this._Inputs.Length; i++)
                        ss += "," + this._Inputs[i].Default.ToString();
                    ss += ")";
                }
                return ss;
            }
        }
        public FormulaOutputItem[] CurrentColors { get { { return this.Lines; } } }
        #endregion

        #region Constuctor Members
   
        //  http://msdn.microsoft.com/zh-cn/library/35s601ta.aspx
        public event EventHandler FormulaValueChanged;

        public event EventHandler FormulaStyleChanged;

        public Historic.HistoricDataSet MainProvider { get; set; }

        protected void AddProvider(Historic.HistoricDataSet provider)
        {
            MainProvider = provider;
            // Registering as a consumer also makes the provider call RegisterProductor on this
            // set, so both sides hold the link.
            MainProvider.RegisterConsumer(this);
        }

        protected FormulaDataSet()
        {
        }

        protected sealed override void OnDefineModel(DataSetModelInfo info)
        {
            // A new Table replaces any earlier store each time the model is defined.
            this.Store = new Table();
            this.Store.IsFixedRowCount = info.IsFixedSize;
            FormulaAdjustMode adjust = formulaModelInfo.AdjustMode;

            foreach(FormulaOutputItem line in Lines)
            {
                InitLine(line);
            }
        }

        private void InitLine(FormulaOutputItem ld)
        {
            OnInitLine(ld);
        }

        protected void FireFormulaValueChanged(EventArgs e)
        {
            // The model info, not this data set, is passed as the sender.
            if (FormulaValueChanged != null)
                FormulaValueChanged(formulaModelInfo, e);
        }
        #endregion
    }
}
