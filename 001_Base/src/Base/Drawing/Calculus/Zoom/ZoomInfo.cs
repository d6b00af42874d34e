/*
 * Describes a zoom request as a modify type plus a visible window Left..Right inside a total
 * Length, and derives a percentage from these.
 */
using System.Text;

namespace Base.Drawing.Calculus.Zoom
{
    class ZoomInfo
    {
        #region Fields (3)

        public ZoomModifyType Modify;

        public int Left = 79, Right = 99, Length = 100;

        #endregion Fields

        #region Properties (2)

        public bool IsUserAction { get; set; }

        /// <summary>
        /// With the defaults, (99 - 79 - 1) / (100 - 1) is about 0.192, so Value is about 80.8.
        /// </summary>
        public double Value { get { return (1 - ((double)(Right - Left - 1) / (Length - 1))) * 100; } }

        #endregion Properties

        #region Constructors (1)

        public ZoomInfo()
        {
            IsUserAction = true;
        }

        #endregion Constructors

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ModifyType: ").Append(Modify)
                .Append(", Value: ").Append(Value);
            return sb.ToString();
        }
    }
}
