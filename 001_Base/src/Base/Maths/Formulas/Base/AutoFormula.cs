using System.Text;

using Base.DataSet;
using Base.DataSet.Formula;
using Base.DataSet.Producer;
using Base.Util;
using Base.Maths.Kernel;
using Base.Maths.Formulas.Base;


namespace Base.Maths.Formulas.Base
{
    /// <summary>
    /// Formula data set that recomputes its output lines over the main provider's whole record
    /// range whenever qualifying data arrives.
    /// </summary>
    internal class AutoFormula : FormulaDataSet
    {
        public AutoFormula()
        {
        }

        protected override void OnInitLine(FormulaOutputItem ld)
        {
            // One series per output line, registered under the line's name. OnCalculate later
            // pairs Lines[i] with GetSerial(i) by position.
            AddSerial(ld.Name, false);
        }

        #region ITask & IFormula implands
        protected override void OnCreate(DataSetModelInfo info)
        {
            // Providers must be attached first, because CalculateFull returns early while
            // MainProvider is null.
            OnCreateProviders(info);

            CalculateFull();
        }
        protected virtual void OnCreateProviders(DataSetModelInfo info)
        {
            // info must be a FormulaModelInfo. Any other type makes fInfo null, and the next line
            // then throws.
            var fInfo = info as FormulaModelInfo;
            if(fInfo.Providers != null)
                AddProvider(fInfo.Providers);
        }

        protected override void OnDestroy()
        {
            // Once NotReady, producer updates other than RESET are ignored until a full
            // calculation succeeds again.
            State = LocalState.NotReady;
        }
        #endregion

        #region Calculations
        /// <summary>
        /// The range is always 0..UpperBound. OnlyLast only switches Mode to Partial. With no
        /// provider or no records, State stays NotReady and no event fires.
        /// </summary>
        private void CalculateFull(bool OnlyLast = false)
        {
            var info = new CalculateInfo();

            State = LocalState.NotReady;

            if (MainProvider == null)
                return;

            info.Start = 0;
            info.End = MainProvider.UpperBound;

            // Only Calculate last item instead of all
            if (OnlyLast)
                info.Mode = CalculateMode.Partial;

            if (MainProvider.RecordCount > 0)
                CalculateCore(info);
        }

        /// <summary>
        /// The order matters. Symbol-change handling runs before the capacity check and the
        /// formula. RecordCount becomes End + 1, so an UpperBound of 249 gives 250.
        /// </summary>
        private void CalculateCore(CalculateInfo info)
        {
            // check if there is specific events from Producer
            // like SYMBOL_CHANGED
            OnCalculateBefore(info);

            // apply internally the change
            if (Capacity < MainProvider.RecordCount)
                Capacity = MainProvider.Capacity;

            // perform the calculation routine
            OnCalculate(info);

            // set for ready reload
            RecordCount = info.End + 1;

            // Ready is set before the event fires, so handlers that check
            // FormulaContext.CanDrawFormula see drawable data.
            State = LocalState.Ready;

            FireFormulaValueChanged(new FormulaEventArgs(info));
        }
        // basically for symbol change management Base.DataSet.Formula.FormulaDataSet
        protected virtual void OnCalculateBefore(CalculateInfo info)
        {
        }

        protected virtual void OnCalculate(CalculateInfo info)
        {
            // uupp.. when we change the symbol the count is 0
            // too quick for reset the package
            // Nothing to calculate
            if (MainProvider.RecordCount <= 0)
                return;

            // Clear Output and init variables
            for (int i = 0; i < Lines.Length; i++)
                {
                    // -1 clears the start index left by the previous run.
                    Lines[i].StartIndex = -1;               // internal state
                    // Points each line at the value storage of the series at the same position.
                    Lines[i].pfloatValue = GetSerial(i).value;
                }

            // compute all in asigned proxy
            MainProvider.compilerInput.formula = formulaModelInfo.Definition.Formula;
            // The whole formula is evaluated in one call. Results come back through the ref output
            // of the definition.
            ZalmeLin.Common.FileUtils.formula.CalculateFormula(ref MainProvider.compilerInput, ref formulaModelInfo.Definition.output);
        }
        #endregion

        #region Provider Events
        /// <summary>
        /// Producer will fire when some update is received
        /// </summary>
        /// <param name="productor">FormulaProvider mus be active</param>
        /// <param name="opInfo">Block of producer operations</param>
        internal override void OnProductorDataEvent(IDataProductor productor, OperationInfo opInfo)
        {
            // Only MainProvider is recalculated, whichever productor raised the event.
            if (MainProvider != null)
                ProductorDataEventCore(MainProvider, opInfo);
        }

        /// <summary>
        /// RESET always forces a full run, even when not Ready. Otherwise an update with Count 0
        /// does nothing. A violation change runs in Complete mode, and any other change runs in
        /// Partial mode.
        /// </summary>
        private void ProductorDataEventCore(BaseDataSet dataSet, OperationInfo result)
        {
            if (OperationInfo.PrimaryProductorState.RESET == result.ProductorState)
            {
                CalculateFull();
                return;
            }

            if (LocalState.Ready != State)
                return;

            // Calculate new range to append or update
            if (result.Count > 0)
                CalculateFull(!result.IsViolationChange);

        }
        #endregion
    }

    /// <summary>
    /// Record range handed to a calculation. End is inclusive, since the caller stores End + 1 as
    /// RecordCount.
    /// </summary>
    class CalculateInfo
    {
        #region Properties (3)

        public int Start { get; internal set; }
        public int End { get; internal set; }
        public CalculateMode Mode { get; set; }

        #endregion Properties

        #region Constructors (1)

        public CalculateInfo()
        {
            // Complete is the default. Partial is set only by CalculateFull when OnlyLast is true.
            Mode = CalculateMode.Complete;
        }

        #endregion Constructors

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Start: ").Append(Start)
                .Append(", End: ").Append(End)
                .Append(", Mode: ").Append(Mode);
            return sb.ToString();
        }
    }
}
