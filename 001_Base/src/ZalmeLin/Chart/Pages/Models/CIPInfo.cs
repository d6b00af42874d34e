/*
 * Holds an IP string with online and maximum counts.
 */
namespace ZalmeLin.Chart.Pages.Models
{
	class CIPInfo
	{
		public string IP;
		public ushort OnLineCount, MaxCount;
	}
}
