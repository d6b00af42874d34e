/*
 * Collection of Parameter pairs that creates a WrapParameter for each element.
 */
namespace Base.Xml
{
	internal class WrapParameters : WrapPairs
	{
		internal WrapParameters() : base("Parameters", "Parameter")
		{
		}

		protected override WrapPair CreatePair()
		{
			return new WrapParameter();
		}
	}
}
