/*
 * Chart view that shows the BaseModel passed to its constructor.
 */
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;

namespace ZalmeLin.Pages
{
  class SkyPlotView : PlotView
  {
    public SkyPlotView(BaseModel model)
    {
      Model = model;
      InitBackColor();
    }
    public void InitBackColor()
    {
    }
  }
}
