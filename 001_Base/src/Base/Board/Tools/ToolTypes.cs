/*
 * Lists the board drawing tools, starting with None and Pointer, then the line, channel, shape,
 * support and text tools.
 */
namespace Base.Board.Tools
{
    internal enum ToolTypes
    {
        None,
        Pointer,
        Line,
        Regression_Line,
        Channel,
        Regression_Channel,
        Stddev_Channel,
        Regressions,
        Triangle,
        Rectangle,
        Ellipse,
        Polygon,
        Paralell,
        Support,
        Text
    }
}
