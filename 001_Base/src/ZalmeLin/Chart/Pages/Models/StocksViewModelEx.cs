/*
 * Holds stock items; Clear asks each item to clear its view before emptying the list.
 */
using Base.DataSet.Formula;
using System.Collections.Generic;

namespace ZalmeLin.Chart.Pages.Models
{
    public class StocksViewModelEx
    {
        public List<StockItem> Data { get; set; }
        public StocksViewModelEx()
        {
            Data = new List<StockItem>();
        }

        public void ClearView()
        {
            foreach (var c in this.Data)
                c.ClearView();
        }

        public void Clear()
        {
            ClearView();
            Data.Clear();
        }
    }
}
