/*
 * Drives the master chart row. It owns one MasterPanel and one MasterScalePainter, both on the
 * frame's master board context. Each formula, environment and historic event is passed to the
 * panel first and then to the scale. Study loads, chart layout changes and parent mouse moves go
 * to the panel only. Unlike FormulaPanelManager, it adds no rows to the parent itself.
 */
using System;
using ZalmeLin.Legacy.Containers.Splitters;
using OxyPlot;
using Base.DataSet.Historic;
using ZalmeLin.Chart.Pages.Chart;
using Base.Context.Consumers;
using Base.Drawing.Context;
using ZalmeLin.Chart.Drawing.Panels;
using Base.Context;

namespace ZalmeLin.Chart.Drawing.Managers
{
    internal class MasterManager : SeriesManager,IHistoricConsumer
    {
        /// <summary>
        /// Both are created once in the constructor from frameCtx.Master, the same board context
        /// FootManager hands to the foot.
        /// </summary>
        public MasterPanel master;
        public MasterScalePainter scale;

        public MasterManager(RowContainerModel parent, FrameContext frameCtx)
            : base(parent, frameCtx)
        {
            this.master = new MasterPanel(frameCtx,frameCtx.Master);
            this.scale = new MasterScalePainter(frameCtx, frameCtx.Master);
        }

        public override void FormulaDataSetCreated(Base.DataSet.Formula.FormulaModelInfo model)
        {
            // Formula creation is passed on as is, with no per-formula board lookup, unlike
            // FormulaPanelManager, which builds a separate row on each formula's own board.
            this.master.FormulaDataSetCreated(model);
            this.scale.FormulaDataSetCreated(model);
        }

        public override void FormulaDataSetUpdated(object id, EventArgs e)
        {
            this.master.FormulaDataSetUpdated(id, e);
            this.scale.FormulaDataSetUpdated(id, e);
        }

        public override void FormulaDataSetDestroyed(object id)
        {
            this.master.FormulaDataSetDestroyed(id);
            this.scale.FormulaDataSetDestroyed(id);
        }


        public override void MasterDimensionsChanged()
        {
            this.master.MasterDimensionsChanged();
            this.scale.MasterDimensionsChanged();
        }

        public override void ZoomLevelChanged()
        {
            this.master.ZoomLevelChanged();
            this.scale.ZoomLevelChanged();
        }

        public override void LogicFrameScrolledVertical(IBoardContext bc)
        {
            this.master.LogicFrameScrolledVertical(bc);
            this.scale.LogicFrameScrolledVertical(bc);
        }

        public override void LogicFrameScrolledHorizontal(IBoardContext bc)
        {
            this.master.LogicFrameScrolledHorizontal(bc);
            this.scale.LogicFrameScrolledHorizontal(bc);
        }

        public override void TransformTypeChanged()
        {
            this.master.TransformTypeChanged();
            this.scale.TransformTypeChanged();
        }
        public override void StudyLoaded(object sender, EventArgs e)
        {
            this.master.StudyLoaded(sender,e);
        }

        /// <summary>
        /// Historic data reaches the panel before the scale on every call.
        /// </summary>
        public void HistoricDataSetCreated(HistoricModelInfo model)
        {
            this.master.HistoricDataSetCreated(model);
            this.scale.HistoricDataSetCreated(model);
        }

        public void HistoricDataSetUpdated(Base.DataSet.OperationInfo result)
        {
                this.master.HistoricDataSetUpdated(result);
                this.scale.HistoricDataSetUpdated(result);
        }

        /// <summary>
        /// Only the panel receives the new layout.
        /// </summary>
        public void SetChartType(HistoricLayout type)
        {
            this.master.SetChartLayout(type);
        }
        /// <summary>
        /// isVisibleCross is unused; the master panel is invalidated with a data update on each
        /// parent mouse move.
        /// </summary>
        public override void OnParentMouseMove(object sender, OxyMouseEventArgs e, bool isVisibleCross)
        {
            this.master.broaded_PointerMoved(sender, e);
        }
    }
}
