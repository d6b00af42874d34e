/*
 * Serves as the base for panel managers, holding the parent row container that panels are added to
 * and the frame context handed to each created panel, both set once in the constructor.
 */
using ZalmeLin.Legacy.Containers.Splitters;
using OxyPlot;
using Base.DataSet.Historic;
using ZalmeLin.Chart.Pages.Chart;
using Base.Context;
using Base.Context.Consumers;
using Base.Drawing.Context;


namespace ZalmeLin.Chart.Drawing.Managers
{
    internal class BasePanelManager
    {
        internal RowContainerModel Parent { get; private set; }
        protected FrameContext FrameCtx { get; private set; }
        protected BasePanelManager(RowContainerModel parent, FrameContext frameCtx)
        {
            this.Parent = parent;
            this.FrameCtx = frameCtx;
        }
    }
}
