/*
 * Plot models that draw the current stock item: StockItemModel switches between the detail drawing
 * and the bid/ask drawing through isDetail, and TradeDetailModel only draws the detail view.
 */
using OxyPlot;
using ZalmeLin.Chart.Pages.Models;

namespace ZalmeLin.Pages
{
    class StockItemModel : SkyPlotModel
    {
        public bool isDetail
        {
            get
            {
                return _isDetail;
            }

            set
            {
                // Each assignment invalidates the plot without updating data, so the next render
                // uses the chosen drawing.
                _isDetail = value;
                InvalidatePlot(false);
            }
        }

        bool _isDetail = true;

        public StockItemModel()
        {
            this.isDetail = true;
        }

        /// <summary>
        /// isDetail starts true, so a new model shows the detail drawing until the flag is cleared.
        /// </summary>
        protected override void Draw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            if (isDetail)
                CurrentItem.DetailDraw(rc, width, height, DrawFlag);
            else
                CurrentItem.BidAskDraw(rc, width, height, DrawFlag);
        }
        
        protected override void SetStockItem(StockItem value)
        {
            base.SetStockItem(value);
        }
    }

    class TradeDetailModel : SkyPlotModel
    {
        public TradeDetailModel()
        {
        }

        protected override void Draw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            CurrentItem.DetailDraw(rc, width, height, DrawFlag);
        }
    }
}
