/*
 * Pair wrapper for a named color, stored as the color's string form in a Color element.
 */
using OxyPlot;

namespace Base.Xml
{
	internal class WrapColor : WrapPair
	{
		internal WrapColor() : base("Color")
		{
		}

		internal WrapColor(string name, OxyColor value) : base("Color", name, value.ToString())
		{
		}
	}
}
