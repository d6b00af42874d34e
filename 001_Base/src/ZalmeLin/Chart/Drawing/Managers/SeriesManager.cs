/*
 * Serves as the abstract base for managers that consume study, environment and formula events.
 * Every consumer method is abstract, so each concrete manager decides how to route events to its
 * own panels. It adds a mouse-move hook that carries a cross-visibility flag, and it passes its
 * row container and frame context up to BasePanelManager.
 */
using System;
using ZalmeLin.Legacy.Containers.Splitters;
using OxyPlot;
using Base.DataSet.Historic;
using ZalmeLin.Chart.Pages.Chart;
using Base.Context.Consumers;
using Base.Context;
using Base.Drawing.Context;

namespace ZalmeLin.Chart.Drawing.Managers
{
    abstract class SeriesManager : BasePanelManager, IStudyConsumer, IEnvironmentConsumer, IFormulaConsumer
    {
        public abstract void StudyLoaded(object sender, EventArgs e);

        public abstract void MasterDimensionsChanged();

        public abstract void ZoomLevelChanged();

        public abstract void LogicFrameScrolledVertical(IBoardContext bc);

        public abstract void LogicFrameScrolledHorizontal(IBoardContext bc);

        public abstract void TransformTypeChanged();

        public abstract void FormulaDataSetCreated(Base.DataSet.Formula.FormulaModelInfo model);

        public abstract void FormulaDataSetUpdated(object id, EventArgs e);

        public abstract void FormulaDataSetDestroyed(object id);

        public abstract void OnParentMouseMove(object sender, OxyMouseEventArgs e, bool isVisibleCross);


        /// <summary>
        /// rc becomes Parent, the container that managers such as FormulaPanelManager add their
        /// rows to.
        /// </summary>
        protected SeriesManager(RowContainerModel rc, FrameContext frameCtx) : base(rc, frameCtx)
        {
        }
    }
}
