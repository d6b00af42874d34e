/*
 * Stores a layout name and icon URI through write-only properties, set from the constructor.
 */
namespace ZalmeLin.Chart.Pages.Models
{
	internal class ChartLayoutItem
	{
		private string name, iconUri;
		#region INamedItem Members

		public string Name
		{
			set { this.name = value; }
		}

		public string IconUri
		{
			set { this.iconUri = value; }
		}

		#endregion

		public ChartLayoutItem(string name, string iconUri)
		{
			this.Name = name;
			this.IconUri = iconUri;
		}
	}
}
