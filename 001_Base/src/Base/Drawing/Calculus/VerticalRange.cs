/*
 * Tracks a vertical price interval as a running maximum Top and a running minimum Bottom. After
 * Reset, the interval grows one value at a time through CheckSetMax and CheckSetMin.
 */
using System;
using System.Linq;

namespace Base.Drawing.Calculus
{
    /// <summary>
    /// Provide a single-price range "vertical scale range"
    /// </summary>
    sealed class VerticalRange
    {
        #region Properties (5)

        public double Top { get; private set; }
        public double Bottom { get; private set; }
        public double Middle { get { return (Top + Bottom) / 2; } }

        public bool IsValid {
            get {
                // The range is invalid when either end is NaN, or when both ends are still
                // infinite as they are straight after Reset.
                return !(double.IsNaN(Top) || double.IsNaN(Bottom) || IsInfinity);
            }
        }
        internal bool IsInfinity {
            get
            {
                return double.IsInfinity(Top) && double.IsInfinity(Bottom);
            }
        }
        #endregion Properties

        #region Constructors (1)

        public VerticalRange() { Reset(); }

        #endregion Constructors

        public void Reset()
        {
            // Because the infinities start inverted, the first CheckSetMax or CheckSetMin value
            // replaces that end directly.
            Top = Double.NegativeInfinity;
            Bottom = Double.PositiveInfinity;
        }

        internal void Validate(double min, double max)
        {
            // Clamps each end into min..max. On a reset range, Validate(0, Double.MaxValue) gives
            // Top 0 and Bottom Double.MaxValue.
            Top = Math.Max(min, Math.Min(max, Top));
            Bottom = Math.Max(min, Math.Min(max, Bottom));
        }

        public void CheckSetMax(double value)
        {
            Top = Math.Max(Top, value);
        }

        public void CheckSetMin(double value)
        {
            Bottom = Math.Min(Bottom, value);
        }
    }
}
