/*
 * Draws the current item's dynamic price pane, using the pad drawing off phones and, on phones,
 * drawing only when the height is positive.
 */
using OxyPlot;
using ZalmeLin.Chart.Pages.Models;

namespace ZalmeLin.Pages
{
    class DynPriceModel : SkyPlotModel
    {
        public DynPriceModel()
        {       
        }

        protected override void Draw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            if (!StockItemBase.isPhone)
                CurrentItem.DynDrawPad(rc, width, height, DrawFlag);
            else if (height > 0)
                CurrentItem.DynDraw(rc, width, height, DrawFlag);
        }
    }
}
