/*
 * Event data that wraps the CalculateInfo from a formula calculation, exposing its Mode publicly
 * while the info itself stays internal.
 */
using System;
using Base.Maths.Formulas.Base;

namespace Base.Maths.Formulas.Base
{
    class FormulaEventArgs : EventArgs
    {
        #region Properties (2)

        internal CalculateInfo Info { get; private set; }
        public CalculateMode Mode
        {
            get { return Info.Mode; }
        }

        #endregion Properties

        #region Constructors (1)

        internal FormulaEventArgs(CalculateInfo info)
        {
            this.Info = info;
        }

        #endregion Constructors
    }
}
