// Stand-in for the phone's screen: what the visible page shows, as text.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace PhoneHost
{
	static class Screen
	{
		/// <summary>The page title, its toolbar items, then the visible views' texts in order.</summary>
		public static string Show()
		{
			Page page = Platform.VisiblePage;
			if (page == null)
				return "(no page)";
			var text = new StringBuilder();
			text.Append("page: ").Append(page.Title);
			foreach (ToolbarItem item in page.ToolbarItems)
				text.Append("\n  [").Append(item.Text).Append(']');
			foreach (string line in Views(page))
				if (!string.IsNullOrEmpty(line))
					text.Append("\n  ").Append(line.Replace("\r", "").Replace("\n", "\n  "));
			return text.ToString();
		}

		static IEnumerable<string> Views(Element element)
		{
			var visual = element as VisualElement;
			if (visual != null && !visual.IsVisible)
				yield break;
			if (element is Label)
				yield return ((Label)element).FormattedText != null ? ((Label)element).FormattedText.ToString() : ((Label)element).Text;
			else if (element is Button)
				yield return "(" + ((Button)element).Text + ")";
			else if (element is Entry)
				yield return "entry: " + (string.IsNullOrEmpty(((Entry)element).Text) ? ((Entry)element).Placeholder : ((Entry)element).Text);
			else if (element is Switch)
				yield return "switch: " + (((Switch)element).IsToggled ? "on" : "off");
			foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
				foreach (string line in Views(child))
					yield return line;
		}
	}
}
