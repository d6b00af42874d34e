/*
 * Collection of Color pairs that creates a WrapColor for each Color element.
 */
namespace Base.Xml
{
	internal class WrapColors : WrapPairs
	{
		internal WrapColors() : base("Colors", "Color")
		{
		}

		protected override WrapPair CreatePair()
		{
			return new WrapColor();
		}
	}
}
