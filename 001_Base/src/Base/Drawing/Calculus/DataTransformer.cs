/*
 * Maps prices into and out of the space used for vertical scaling, according to the DataTransform
 * mode, and raises PropertyChanged when that mode changes. Tx and InverseTx work as a pair. The
 * logarithmic and percentual modes use the natural log and exp, while linear mode leaves values
 * unchanged. IsValid, Validate and FormatPrice apply the same mode to input checks, ranges and
 * display text.
 */
using System;
using System.Globalization;
using System.ComponentModel;

using Base.Drawing.Enumerations;

namespace Base.Drawing.Calculus
{
    class DataTransformer : INotifyPropertyChanged
    {
        #region Events (1)

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Fields (2)

        TransformType _DataTransform = TransformType.Lineal;
        public static String PROPERTY_DATA_TRANSFORM = "DataTransform";

        #endregion Fields

        #region Properties (1)

        public TransformType DataTransform
        {
            get { return _DataTransform; }
            set
            {
                if (_DataTransform != value)
                {
                    _DataTransform = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs(PROPERTY_DATA_TRANSFORM));
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// IBoardContext.Fy passes prices through this before it interpolates. In the log modes 100
        /// maps to about 4.605. Zero gives negative infinity and negatives give NaN, so check
        /// IsValid first.
        /// </summary>
        public double Tx(double value)
        {
            switch (DataTransform)
            {
                case TransformType.Logarithmic:
                    return Math.Log(value);
                case TransformType.Lineal:
                    return value;
                case TransformType.Percentual:
                    // Logarithmic Percent Normalization
                    return Math.Log(value);
                default:
                    return value;
            }
        }

        /// <summary>
        /// Undoes Tx for the same mode and is used by IBoardContext.InverseFy, so Exp(4.605)
        /// returns about 100.
        /// </summary>
        public double InverseTx(double value)
        {
            switch (DataTransform)
            {
                case TransformType.Logarithmic:
                    return Math.Exp(value);
                case TransformType.Lineal:
                    return value;
                case TransformType.Percentual:
                    // Logarithmic Percent Normalization
                    return Math.Exp(value);
                default:
                    return value;
            }
        }


        #region Normalization

        internal string FormatPrice(double price, IFormatProvider formatter)
        {
            // The P format multiplies by 100, so the price is divided first. 12.5 becomes 0.125
            // and is shown as 12.5 percent.
            if (DataTransform == TransformType.Percentual)
            {
                price /= 100;
                return price.ToString("P", formatter);
            }
            else
            {
                // The formatter must be a NumberFormatInfo or this cast throws. One digit beyond
                // its setting is kept, so 2 decimal digits round to 3.
                var digits = ((NumberFormatInfo)formatter).NumberDecimalDigits + 1;
                price = Math.Round(price, digits);
                // limites hardcodeados
                return (price != 0 && price < 0.001 && price > -0.001)
                    ? price.ToString("F5")
                    : Convert.ToString(price, formatter);
            }
        }
        #endregion


        #region Validations

        /// <summary>
        /// The log modes accept only strictly positive values because Math.Log is undefined at zero
        /// and below. Unknown modes are rejected.
        /// </summary>
        public bool IsValid(double value)
        {
            switch (DataTransform)
            {
                case TransformType.Logarithmic:
                case TransformType.Percentual:
                    return value > 0;
                case TransformType.Lineal:
                    return true;
                default:
                    return false;
            }
        }

        public void Validate(VerticalRange range)
        {
            switch (DataTransform)
            {
                case TransformType.Logarithmic:
                case TransformType.Percentual:
                    // Clamps both ends to zero or above so the range stays inside the log domain.
                    range.Validate(0, Double.MaxValue);
                    break;
                case TransformType.Lineal:
                    break;
            }
        }
        #endregion
    }
}
