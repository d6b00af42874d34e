/*
 * Keeps one chart row per formula dataset. On creation it builds a FormulaPanel and a
 * FormulaScalePainter on that formula's board context, pairs them in a ColumnContainerModel tagged
 * with the model, and adds the pair as a new row of the parent. Later events fan out to every pair
 * in items. Destruction finds the pair whose tag equals the id and removes it from both the list
 * and the parent.
 */
using System;
using System.Collections.Generic;
using ZalmeLin.Legacy.Containers.Splitters;
using OxyPlot;
using Base.DataSet.Historic;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Drawing.Panels;
using ZalmeLin.Extensions;
using Base.Context;
using Base.Drawing.Context;

namespace ZalmeLin.Chart.Drawing.Managers
{
    internal class FormulaPanelManager : SeriesManager
    {
        /// <summary>
        /// Every entry's LeftItem is a FormulaPanel and its RightItem a FormulaScalePainter, as the
        /// casts in each method expect.
        /// </summary>
        public List<ColumnContainerModel> items = new List<ColumnContainerModel>();


        public FormulaPanelManager(RowContainerModel parent, FrameContext frameCtx)
            : base(parent, frameCtx)
        {
        }

        /// <summary>
        /// Repaints only the panel side of each pair, without a data update; scale painters are not
        /// touched.
        /// </summary>
        public void Invalidate()
        {
            this.items.ForEach(cs =>
                {
                        ((FormulaPanel)cs.LeftItem).InvalidatePlot(false);
                });
        }

        public override void FormulaDataSetCreated(Base.DataSet.Formula.FormulaModelInfo model)
        {
            // Each formula gets its own board context from the frame, and the panel and scale of
            // the pair share that context.
            IBoardContext bc = this.FrameCtx.GetFormula(model);
            FormulaPanel panel = new FormulaPanel(this.FrameCtx, bc);
            FormulaScalePainter panelScale = new FormulaScalePainter(this.FrameCtx, bc);
            // Both painters receive the creation event before the pair becomes a row of the
            // parent.
            panel.FormulaDataSetCreated(model);
            panelScale.FormulaDataSetCreated(model);

            ColumnContainerModel cs = new ColumnContainerModel(panel, panelScale);

            // The container's tag is what FormulaDataSetDestroyed compares with the id, so that id
            // must equal this model object under Equals.
            panel.Tag = model;
            panelScale.Tag = model;
            cs.Tag = model;

            items.Add(cs);
            this.Parent.AddRow(0.2, cs);
        }
        /// <summary>
        /// The update goes to every pair regardless of id, so any filtering by id is left to the
        /// painters.
        /// </summary>
        public override void FormulaDataSetUpdated(object id, EventArgs e)
        {
            this.items.ForEach(cs =>
            {
                ((FormulaPanel)cs.LeftItem).FormulaDataSetUpdated(id, e);
                ((FormulaScalePainter)cs.RightItem).FormulaDataSetUpdated(id, e);
            });
        }

        public override void FormulaDataSetDestroyed(object id)
        {
            foreach (var cs in this.items)
            {
                // An id that matches no tag leaves the list, the parent and all painters
                // unchanged.
                if (cs.Tag.Equals(id))
                {
                    this.items.Remove(cs);
                    this.Parent.Remove(cs);
                    ((FormulaPanel)cs.LeftItem).FormulaDataSetDestroyed(id);
                    ((FormulaScalePainter)cs.RightItem).FormulaDataSetDestroyed(id);
                    // Stopping right after Remove matters, because continuing the foreach over a
                    // list that has just changed would throw InvalidOperationException; only the
                    // first matching pair is removed.
                    break;
                }
            }
        }
        public override void LogicFrameScrolledVertical(IBoardContext bc)
        {
            this.items.ForEach(cs =>
            {
                ((FormulaPanel)cs.LeftItem).LogicFrameScrolledVertical(bc);
                ((FormulaScalePainter)cs.RightItem).LogicFrameScrolledVertical(bc);

            });
        }
        public override void LogicFrameScrolledHorizontal(IBoardContext bc)
        {
            this.items.ForEach(cs =>
            {
                ((FormulaPanel)cs.LeftItem).LogicFrameScrolledHorizontal(bc);
                ((FormulaScalePainter)cs.RightItem).LogicFrameScrolledHorizontal(bc);

            });
        }
        public override void MasterDimensionsChanged()
        {
            this.items.ForEach(cs =>
            {
                ((FormulaPanel)cs.LeftItem).MasterDimensionsChanged();
                ((FormulaScalePainter)cs.RightItem).MasterDimensionsChanged();
            });
        }
        public override void ZoomLevelChanged()
        {
            this.items.ForEach(cs =>
            {
                ((FormulaPanel)cs.LeftItem).ZoomLevelChanged();
                ((FormulaScalePainter)cs.RightItem).ZoomLevelChanged();
            });
        }
        public override void TransformTypeChanged()
        {
            this.items.ForEach(cs =>
            {
                ((FormulaPanel)cs.LeftItem).TransformTypeChanged();
                ((FormulaScalePainter)cs.RightItem).TransformTypeChanged();
            });
        }
        /// <summary>
        /// Only the panels receive study events; scale painters are not notified.
        /// </summary>
        public override void StudyLoaded(object sender, EventArgs e)
        {
            this.items.ForEach(cs =>
            {
                ((FormulaPanel)cs.LeftItem).StudyLoaded(sender,e);
            });
        }

        /// <summary>
        /// isVisibleCross is not read here; every formula panel is invalidated with a data update
        /// on each parent mouse move.
        /// </summary>
        public override void OnParentMouseMove(object sender, OxyMouseEventArgs e, bool isVisibleCross)
        {
            this.items.ForEach(cs =>
            {
                ((BaseSeriesPanel)cs.LeftItem).broaded_PointerMoved(sender, e);
            });
        }
        
    }
}
