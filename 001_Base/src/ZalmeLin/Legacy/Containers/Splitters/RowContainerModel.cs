/*
 * A panel that keeps an ordered list of rows, each a child object with a height ratio. AddRow
 * appends a row, and Remove drops a row together with one neighbour.
 */
using System;
using System.Collections.Generic;
using Base.Maths.Kernel;
using ZalmeLin.Chart.Controls;
using ZalmeLin.Chart.Pages.Models;
using OxyPlot;

namespace ZalmeLin.Legacy.Containers.Splitters
{ 
    class RowContainerModel:BasePanel
    {
        public List<RowInfo> rowInfo = new List<RowInfo>();
        internal class RowInfo
        {
            public object Child;
            public double HeightRatio;
        }
        /// <summary>
        /// Removes the first row whose Child equals panel, then one adjacent row: the new first row
        /// when the match was first, otherwise the row before it. For example, removing C from
        /// [A,B,C,D] leaves [A,D]. Returning at once keeps the changed list from being enumerated
        /// again.
        /// </summary>
        public void Remove(object panel)
        {
            int index = 0;
            foreach (var item in rowInfo)
            {
                if (item.Child.Equals(panel))
                {

                    this.rowInfo.Remove(item);
                    if (index == 0 && this.rowInfo.Count > 0)
                    {
                        this.rowInfo.RemoveAt(0);
                    }
                    else if (index > 0)
                    {
                        this.rowInfo.RemoveAt(index - 1);
                    }
                    return;
                }
                index++;
            }
        }
        
        public void AddRow(double hRatio, ColumnContainerModel cs)
        {
            var rIndo = new RowInfo();
            rIndo.Child = cs;
            rIndo.HeightRatio = hRatio;
            rowInfo.Add(rIndo);
        }

        public LineGeometryData rowPreview = new LineGeometryData();

        public double lastValidPreviewY = double.NaN;
        public double lastValidPreviewX = double.NaN;

    }
}
