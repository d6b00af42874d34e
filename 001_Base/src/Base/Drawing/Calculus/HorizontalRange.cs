/*
 * Holds an inclusive integer index interval with its element count and a validity flag, which is
 * recomputed after every change.
 */
namespace Base.Drawing.Calculus
{
    /// <summary>
    /// Provide a discrete interval collection
    /// </summary>
    class HorizontalRange
    {
        #region Properties (3)

        public int Left { get; private set; }
        public int Right { get; private set; }
        public int Count { get; private set; }

        public bool IsValid { get; private set; }

        #endregion Properties

        #region Constructors (1)

        public HorizontalRange()
        {
            // The range starts inverted with Count 0, so a new range reports IsValid false until
            // SetRange is called.
            Left = int.MaxValue;
            Right = int.MinValue;
            Count = 0;
            CheckValidity();
        }
        #endregion Constructors

        public void SetRange(int left, int right)
        {
            Left = left;
            Right = right;
            Count = right - left + 1;

            CheckValidity();
        }

        private void CheckValidity()
        {
            IsValid = Left >= 0 && Right >= Left && Count > 0;
        }
        /// <summary>
        /// Shifts both ends and leaves Count unchanged. SetRange(10, 19) followed by Scroll(-15)
        /// gives Left -5, so IsValid becomes false.
        /// </summary>
        public void Scroll(int value)
        {
            Left += value;
            Right += value;
            CheckValidity();
        }
    }
}
