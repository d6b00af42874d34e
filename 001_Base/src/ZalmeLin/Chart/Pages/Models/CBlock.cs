/*
 * Holds a code and a list of integer stock entries.
 */
using System.Collections.Generic;

namespace ZalmeLin.Chart.Pages.Models
{
	public class CBlock
	{
		public List<int> vStock;
		public string Code { get; set;}
	}
}
