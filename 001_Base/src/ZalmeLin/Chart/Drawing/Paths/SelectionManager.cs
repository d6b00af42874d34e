/*
 * Holds the static selected formula plane and a static SelectionChanged event that panels
 * subscribe to.
 */
using System;

using ZalmeLin.Chart.Drawing.Planes;

namespace ZalmeLin.Chart.Drawing.Paths
{
    class SelectionManager
    {
        private static FormulaUI selected;
        internal static EventHandler SelectionChanged;

        internal static FormulaUI Selected
        {
            get { return selected; }
        }
    }
}
