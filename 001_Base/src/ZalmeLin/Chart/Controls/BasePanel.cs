/*
 * Provides shared behaviour for chart panels built on BaseModel. BasePanel changes the view's
 * cursor when a touch starts and resets it when the touch ends. ConsumerPanelAdapter turns each
 * historic and environment consumer call into a protected On hook. Subclasses must implement the
 * data, dimension and zoom hooks. The scroll and transform hooks by default only invalidate the
 * plot without a data update, while a parent pointer move invalidates with one.
 */
using ZalmeLin.Extensions;
using OxyPlot;
using Base.Context.Consumers;
using Base.DataSet.Historic;
using Base.Context;
using Base.Drawing.Context;
using ZalmeLin.Chart.Pages.Chart;using ZalmeLin.Chart.Pages;

namespace ZalmeLin.Chart.Controls
{
    internal abstract class BasePanel : BaseModel
    {
        /// <summary>
        /// Cursor to show while a touch is in progress; it is applied only when IsChangedCursor is
        /// set.
        /// </summary>
        OxyPlot.CursorType Cursor;
        /// <summary>
        /// Gates both touch handlers; while false, they leave the view's cursor alone.
        /// </summary>
        bool IsChangedCursor = false;
        /// <summary>
        /// Touch start applies Cursor and touch end restores the default cursor, so both handlers
        /// must stay subscribed together or the cursor can stay changed.
        /// </summary>
        protected BasePanel()
        {
            TouchStarted+=basePanel_PointerEntered;
            TouchCompleted+=basePanel_PointerExited;
        }

        private void basePanel_PointerExited(object sender, OxyMouseEventArgs e)
        {
            if (IsChangedCursor)
            {
                ((IView)PlotView).SetCursorType(CursorType.Default);
            }
        }

        private void basePanel_PointerEntered(object sender, OxyMouseEventArgs e)
        {
            if (IsChangedCursor)
            {
                ((IView)PlotView).SetCursorType(Cursor);
            }
        }
    }
    /// <summary>
    /// Adapter whose public consumer methods only forward to the matching protected hook, so panels
    /// override hooks instead of implementing the interfaces.
    /// </summary>
    internal abstract class ConsumerPanelAdapter : BasePanel, IHistoricConsumer, IEnvironmentConsumer
    {
        protected abstract void OnHistoricDataSetCreated(HistoricModelInfo model);
        protected abstract void OnHistoricDataSetUpdated(Base.DataSet.OperationInfo result);
        protected abstract void OnMasterDimensionsChanged();
        protected abstract void OnZoomLevelChanged();


        /// <summary>
        /// The default vertical scroll, horizontal scroll and transform reactions repaint without a
        /// data update; override them to recompute before repainting.
        /// </summary>
        protected virtual void OnLogicFrameScrolledVertical(IBoardContext bc)
        {
            this.InvalidatePlot(false);
        }
        protected virtual void OnLogicFrameScrolledHorizontal(IBoardContext bc)
        {
            this.InvalidatePlot(false);
        }
        protected virtual void OnTransformTypeChanged()
        {
            this.InvalidatePlot(false);
        }
        public void HistoricDataSetCreated(HistoricModelInfo model)
        {
            this.OnHistoricDataSetCreated(model);
        }
        public void HistoricDataSetUpdated(Base.DataSet.OperationInfo result)
        {
            this.OnHistoricDataSetUpdated(result);
        }
        public void MasterDimensionsChanged()
        {
            this.OnMasterDimensionsChanged();
        }
        public void ZoomLevelChanged()
        {
            this.OnZoomLevelChanged();
        }
        public void LogicFrameScrolledVertical(IBoardContext bc)
        {
            this.OnLogicFrameScrolledVertical(bc);
        }
        public void LogicFrameScrolledHorizontal(IBoardContext bc)
        {
            this.OnLogicFrameScrolledHorizontal(bc);
        }
        public void TransformTypeChanged()
        {
            this.OnTransformTypeChanged();
        }
        /// <summary>
        /// Managers call this on parent mouse moves; passing true asks for a data update, unlike
        /// the scroll defaults.
        /// </summary>
        public void broaded_PointerMoved(object sender, OxyMouseEventArgs e)
        {
            this.InvalidatePlot(true);
        }
    }
}
