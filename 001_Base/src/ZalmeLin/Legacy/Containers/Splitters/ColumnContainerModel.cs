/*
 * Pairs a left panel and a right panel, plus a free Tag object.
 */
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Controls;
using OxyPlot;

namespace ZalmeLin.Legacy.Containers.Splitters
{
    class ColumnContainerModel
    {
        public object Tag;
        public  BasePanel LeftItem;
        public BasePanel RightItem;
        public ColumnContainerModel(BasePanel left, BasePanel right)
        {
            this.LeftItem=left;
            this.RightItem = right;
           
        }

      
        /// <summary>
        /// This field is static, so every instance shares one value and any change affects all of
        /// them.
        /// </summary>
        public static int RightDefaultWidth = 60;
    }
}
