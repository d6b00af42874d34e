/*
 * Three load states; Default is zero, so an unset value reads as Default.
 */
using ZalmeLin.Chart.Pages.Models;

namespace ZalmeLin.Chart.Workspace
{
	internal enum ChartStudyState
	{
		Default,
		Loading,
		Loaded
	}
}
