namespace Base.Drawing.Context
{
    /// <summary>
    /// Represents a size-dependent margin, Frame size minus Margin size equals working area.
    /// </summary>
    class ThicknessData
    {
        #region Properties (4)

        /// <summary>
        /// Gets or sets the Bottom property.
        /// </summary>
        public double Bottom { get; set; }

        /// <summary>
        /// Gets or sets the Left property.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Gets or sets the Right property.
        /// </summary>
        public double Right { get; set; }

        /// <summary>
        /// Gets or sets the Top property.
        /// </summary>
        public double Top { get; set; }

        #endregion Properties

        #region Constructors (1)

        /// <summary>
        /// The argument order is left, top, right, bottom. IBoardContext subtracts only Top and
        /// Bottom from the height.
        /// </summary>
        public ThicknessData(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
        #endregion Constructors
    }
}
