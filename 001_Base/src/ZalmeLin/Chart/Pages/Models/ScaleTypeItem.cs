/*
 * Holds a scale name and icon URI, set through write-only properties from the constructor.
 */
namespace ZalmeLin.Chart.Pages.Models
{
	internal class ScaleTypeItem
	{
		private string name;

		#region INamedItem Members

		public string Name
		{
			set { this.name = value; }
		}

		private string iconUri;
		public string IconUri
		{
			set { this.iconUri = value; }
		}

		#endregion

		public ScaleTypeItem(string name, string iconUri)
		{
			this.Name = name;
			this.IconUri = iconUri;
		}
	}
}
