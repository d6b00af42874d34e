/*
 * Pair wrapper for a named parameter in a Parameter element.
 */
namespace Base.Xml
{
	internal class WrapParameter : WrapPair
	{
		internal WrapParameter() : base("Parameter")
		{
		}

		public WrapParameter(string name, string value) : base("Parameter", name, value)
		{
		}
	}
}
