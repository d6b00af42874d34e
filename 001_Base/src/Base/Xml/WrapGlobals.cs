/*
 * Collection of Global pairs that creates a WrapGlobal for each element.
 */
namespace Base.Xml
{
	internal class WrapGlobals : WrapPairs
	{
		internal WrapGlobals() : base("Globals", "Global")
		{
		}

		protected override WrapPair CreatePair()
		{
			return new WrapGlobal();
		}
	}
}
