/*
 * Represents a scroll handle bound to its ScrollPainter, storing only that parent and a dash array
 * of {1, 1}.
 */
using ZalmeLin.Chart.Pages;
using OxyPlot;

namespace ZalmeLin.Chart.Drawing.Panels.Foot
{
    internal sealed class ScrollHandler
    {
        private ScrollPainter Parent;
        private double[] dashValues = new double[] { 1, 1 };
        public ScrollHandler(ScrollPainter parent)
        {
            this.Parent = parent;
        }
    }
}
