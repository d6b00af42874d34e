/*
 * Board context for one formula dataset, which computes the vertical range from the formula's
 * output lines instead of from price records. Auto mode scans the visible rows and Fix mode scans
 * from 0 to UpperBound, both through ComputeAmplitudeFormula. That method merges column ranges
 * into Range and puts constant line values straight into YRange. Drawing is allowed only once both
 * the global State and the dataset's own state are Ready.
 */
using System;

using Base.DataSet;
using Base.Drawing.Enumerations;
using Base.DataSet.Formula;
using Base.Drawing.Calculus;
using Base.Drawing.Calculus.Scale;

namespace Base.Drawing.Context
{
    class FormulaContext : IBoardContext
    {
        #region Properties (6)

        public FormulaAdjustMode AdjustMode { get { return ((FormulaModelInfo)(Formula.ModelInfo)).AdjustMode; } }
        public FormulaGlobalState State { get; set; }

        public RangeInfo Range { get; set; }

        public FormulaDataSet Formula { get; private set; }

        public bool CanDrawFormula
        {
            get
            {
                return State == FormulaGlobalState.Ready &&
                       Formula.State == LocalState.Ready;
            }
        }
        #endregion Properties

        #region Constructors (2)

        public FormulaContext(IFrameContext frameCtx, FormulaDataSet formula, bool isScaleOwner = true)
            : base(frameCtx, isScaleOwner)
        {
            Formula = formula;
            State = FormulaGlobalState.Creating;
        }
        #endregion Constructors

        /// <summary>
        /// The base constructor calls this before Formula is assigned, so it may rely only on
        /// FrameCtx.
        /// </summary>
        internal override PriceScaleGenerator CreateScaleGenerator()
        {
            return new FormulaScaleGenerator(FrameCtx);
        }

        protected override void OnComputeAmplitudeAuto()
        {
            ComputeAmplitudeFormula(FrameCtx.Left, FrameCtx.Right);
        }

        protected override void OnComputeAmplitudeFix()
        {
            ComputeAmplitudeFormula(0, FrameCtx.Proxy.UpperBound);
        }

        void ComputeAmplitudeFormula(int row1, int row2)
        {
            // if there is NOT DATA ==> rangeInfo = null
            if (row1 >= row2)
                return;

            RangeInfo rangeInfo = null;
            bool forceMin = false;

            foreach (var rl in Formula.Lines)
            {
                // Any stick-style line pins the final bottom at zero further down.
                if (rl.Style == (int)LineDrawMode.STICK)
                    forceMin = true;

                if (rl.IsColum)
                {
                    // The first column line of each pass clears the Range kept from the previous
                    // pass.
                    if (rangeInfo == null && Range != null)
                        Range.Reset();

                    // VM_Range is Empty so, we need t generate it
                    if (Range == null)
                        Range = new RangeInfo(row1, row2);

                    rangeInfo = Formula.GetRangeInfo(rl, row1, row2);
                    Range.CheckSet(rangeInfo);
                }
                else
                {
                    // Max and Min from a "No Column" value
                    // is equal to that value
                    // so CheckAdd(value) will operate deal with it
                    double tempPrice = Convert.ToDouble(rl.Value);
                    YRange.CheckSetMax(tempPrice);
                    YRange.CheckSetMin(tempPrice);
                }
            }

            // Range stays null until a column line has been seen, and until then YRange holds only
            // the constant values.
            if (Range == null)
                return;

            // Each side is padded by a twentieth of the span. With Max 110 and Min 90 the margin
            // is 1, so Top is at least 111 and Bottom at most 89, or 0 when a stick line is
            // present.
            var high = Convert.ToDouble(Range.Max);
            var low = Convert.ToDouble(Range.Min);
            // fine tunning
            var autoMargin = (high - low) / 20;

            YRange.CheckSetMax(high + autoMargin);

            if (forceMin)
                YRange.CheckSetMin(0);
            else
                YRange.CheckSetMin(low - autoMargin);
        }
    }
}
