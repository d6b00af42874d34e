/*
 * Record of one time-axis label, fixed at construction: the bar Index it marks, its text, its
 * centre x position and width in pixels, and Deep, its nesting level. TimeScaleGenerator uses Deep
 * 1 for main ticks, 2 for sub-ticks and 4 for minute-chart labels. OffsetY and the delimiter type
 * are written only to private fields.
 */
using System;

namespace Base.Drawing.Calculus.Timeline
{
    internal sealed class TimeDelimiter
    {
        private TimeDelimiterType _delimiterType;
        private double _offsetY;

        public double OffsetX { get; private set; }
        private double OffsetY { set { _offsetY = value; } }
        public double Width { get; private set; }
        public int Deep { get; private set; }
        public string Label { get; private set; }
        internal int Index { get; private set; }
        private TimeDelimiterType DelimiterType { set { _delimiterType = value; } }
        public TimeDelimiter(int index, string label, double offsetX, double offsetY, double width, int deep, TimeDelimiterType type)
        {
            Index = index;
            Label = label;
            OffsetX = offsetX;
            OffsetY = offsetY;
            Width = width;
            Deep = deep;
            DelimiterType = type;
        }
    }
}
