/*
 * Serves as the base for scale painters. It keeps the frame and board contexts and seals every
 * historic and environment hook, so each one ends in DrawAll, or in DrawRealTime for updates that
 * neither change violation nor append. The formula consumer calls become virtual hooks that do
 * nothing by default. It also tracks whether the right button is held and where it was pressed.
 */
using System;
using OxyPlot;
using Base;
using Base.Context;
using Base.Context.Consumers;
using Base.DataSet.Historic;
using Base.Drawing.Context;

namespace ZalmeLin.Chart.Drawing.Panels.Scale
{
    internal abstract class BaseScalePainter : DataPainter, IFormulaConsumer 
    {
        protected IBoardContext BoardCtx { get; private set; }
        protected ZalmeLin.Chart.Pages.Chart.FrameContext FrameCtx { get; private set; }
        /// <summary>
        /// Read once from AppContext at construction, so a later change to that setting does not
        /// reach painters that already exist.
        /// </summary>
        protected bool IsRtLabelEnabled { get; private set; }

        public BaseScalePainter(ZalmeLin.Chart.Pages.Chart.FrameContext frameCtx, IBoardContext boardCtx)
        {
            this.FrameCtx = frameCtx;
            this.BoardCtx = boardCtx;
            this.IsRtLabelEnabled = Base.Context.AppContext.IsRtLabelEnabled;
            this.TouchStarted += This_PointerPressed;
            this.TouchCompleted += This_PointerReleased;
        }

        void This_PointerReleased(object sender, OxyMouseEventArgs e)
        {
            // Any release clears the flag, whichever button was let go.
            this.isRightButtonPressed = false;
        }

        private bool isRightButtonPressed;
        private ScreenPoint rightButtonPoint;

        void This_PointerPressed(object sender, OxyTouchEventArgs e)
        {
            // Every press recomputes the flag, so a left press clears it; the press point is
            // updated only on right presses and otherwise keeps its last value.
            this.isRightButtonPressed = e.ChangedButton == OxyMouseButton.Right;
            if (this.isRightButtonPressed)
            {
                this.rightButtonPoint = e.Position;
            }
        }

        /// <summary>
        /// These hooks are sealed, so subclasses cannot change the routing: every event here ends
        /// in DrawAll or DrawRealTime.
        /// </summary>
        protected sealed override void OnHistoricDataSetCreated(HistoricModelInfo model)
        {
            this.DrawAll();
        }

        protected sealed override void OnHistoricDataSetUpdated(Base.DataSet.OperationInfo result)
        {
            // Example: an update appending 1 item goes to DrawAll, while one with AppendCount 0
            // and no violation change goes to DrawRealTime.
            if (result.IsViolationChange || result.AppendCount > 0)
            {
                this.DrawAll();
            }
            else
            {
                this.DrawRealTime();
            }
        }

        protected sealed override void OnMasterDimensionsChanged()
        {
            this.DrawAll();
        }

        protected sealed override void OnZoomLevelChanged()
        {
            this.DrawAll();
        }

        protected sealed override void OnLogicFrameScrolledVertical(IBoardContext bc)
        {
            this.DrawAll();
        }

        protected sealed override void OnLogicFrameScrolledHorizontal(IBoardContext bc)
        {
            this.DrawAll();
        }

        protected sealed override void OnTransformTypeChanged()
        {
            this.DrawAll();
        }

        protected static readonly OxyColor TextBrush = OxyColor.FromArgb(255, 111, 111, 111);
        protected static readonly OxyColor NegativePctBrush = OxyColor.FromArgb(255, 128, 0, 0);

        /// <summary>
        /// Empty by default, so a scale painter that does not override these hooks ignores formula
        /// events.
        /// </summary>
        protected virtual void OnFormulaDataSetCreated(Base.DataSet.Formula.FormulaModelInfo model)
        {

        }

        protected virtual void OnFormulaDataSetDestroyed(object id)
        {
        }

        protected virtual void OnFormulaDataSetUpdated(object id, EventArgs e)
        {
        }
        
        public void FormulaDataSetCreated(Base.DataSet.Formula.FormulaModelInfo model)
        {
            this.OnFormulaDataSetCreated(model);
        }
        public void FormulaDataSetUpdated(object id, EventArgs e)
        {
            this.OnFormulaDataSetUpdated(id, e);
        }
        public void FormulaDataSetDestroyed(object id)
        {
            this.OnFormulaDataSetDestroyed(id);
        }



    }
}
