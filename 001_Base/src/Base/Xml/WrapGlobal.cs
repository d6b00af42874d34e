/*
 * Pair wrapper for a named global value in a Global element.
 */
namespace Base.Xml
{
	internal class WrapGlobal : WrapPair
	{
		internal WrapGlobal() : base("Global")
		{
		}

		public WrapGlobal(string name, string value) : base("Global", name, value)
		{
		}
	}
}
