// Stand-in for OxyPlot's native Android view (OxyPlot.Xamarin.Android.PlotView): it keeps its
// model and draw mask; nothing is drawn.
using Android.Content;
using Android.Views;

namespace OxyPlot.Xamarin.Android
{
	public class PlotView : View
	{
		public PlotView(Context context) : base(context)
		{
		}

		public IPlotModel Model { get; set; }
		public int DrawMask { get; set; }
	}
}
