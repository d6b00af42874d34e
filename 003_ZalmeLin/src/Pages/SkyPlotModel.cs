/*
 * Chart model bound to one StockItem. It registers itself as that item's viewer and redraws
 * whenever the item calls Update.
 */
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;

namespace ZalmeLin.Pages
{
  class SkyPlotModel : BaseModel, IViewer
  {
    public StockItem CurrentItem
    {
      get { return currentItem; }
      set
      {
        if (currentItem != null)
          currentItem.removeView(this);
        // An override of SetStockItem must store the value in currentItem, because the next line
        // registers with that field.
        SetStockItem(value);
        if (value != null)
          currentItem.addView(this);
      }
    }
    protected virtual void SetStockItem(StockItem value)
    {
      currentItem = value;
      InvalidatePlot(false);
    }
    public StockItem currentItem;
    void IViewer.Update()
    {
      InvalidatePlot(false);
    }
  }
}
