/*
 * Relays historic data and environment events to a single FootContainer built in the constructor.
 * Each consumer method passes its argument on unchanged, so the foot's reactions are decided
 * entirely by FootContainer.
 */
using ZalmeLin.Legacy.Containers.Splitters;
using OxyPlot;
using Base.DataSet.Historic;
using ZalmeLin.Chart.Pages.Chart;
using Base.Drawing.Context;
using Base.Context;
using Base.Context.Consumers;
using ZalmeLin.Chart.Drawing.Panels.Foot;

namespace ZalmeLin.Chart.Drawing.Managers
{
    internal class FootManager : BasePanelManager, IHistoricConsumer, IEnvironmentConsumer
    {
        public FootContainer footContainer;

        public FootManager(RowContainerModel parent, FrameContext frameCtx)
            : base(parent, frameCtx)
        {
            // Passes frameCtx.Master as the board context, so the foot is tied to the master board
            // and not to any formula board.
            this.footContainer = new FootContainer(frameCtx,frameCtx.Master);
            
        }
        public void HistoricDataSetCreated(HistoricModelInfo model)
        {
            this.footContainer.HistoricDataSetCreated(model);
        }

        public void HistoricDataSetUpdated(Base.DataSet.OperationInfo result)
        {
            this.footContainer.HistoricDataSetUpdated(result);
        }

        public void MasterDimensionsChanged()
        {
            this.footContainer.MasterDimensionsChanged();
        }

        public void ZoomLevelChanged()
        {
            this.footContainer.ZoomLevelChanged();
        }

        public void LogicFrameScrolledHorizontal(IBoardContext bc)
        {
            this.footContainer.LogicFrameScrolledHorizontal(bc);
        }

        public void TransformTypeChanged()
        {
            this.footContainer.TransformTypeChanged();
        }
    }
}
