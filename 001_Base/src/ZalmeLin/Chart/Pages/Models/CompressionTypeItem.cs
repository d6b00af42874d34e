/*
 * Pairs a display name with a write-only icon URI. ToString returns the name so lists show it.
 */
namespace ZalmeLin.Chart.Pages.Models
{
	internal class CompressionTypeItem
	{
		#region INamedItem Members

		public string Name { get; set; }

		private string iconUri;
		public string IconUri
		{
			set { this.iconUri = value; }
		}

		#endregion

		public CompressionTypeItem(string name, string iconUri)
		{
			this.Name = name;
			this.IconUri = iconUri;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
