/*
 * A named link. MatchItem accepts every item when Markets is empty; otherwise it accepts non-index
 * items whose market string appears in Markets.
 */
using System;
using System.Linq;

namespace ZalmeLin.Chart.Pages.Models
{
	public class UrlPages
	{
		public string Name { get; set; }
		public string URL;
		public string Markets;
		public bool MatchItem(StockItem item, string marketString)
		{
			return (string.IsNullOrEmpty(Markets) || !item.Exchange.isIndex(item.Code) && Markets.Contains(marketString));
		}
	}
}
