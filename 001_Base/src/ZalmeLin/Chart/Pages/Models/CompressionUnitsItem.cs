/*
 * Exposes an integer through a read-only Value property.
 */
namespace ZalmeLin.Chart.Pages.Models
{
	internal class CompressionUnitsItem
	{
		private int value;
		public int Value { get { return this.value; } }
	}
}
