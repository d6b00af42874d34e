/*
 * Main price panel. A HistoricUI draws the price series, and a FormulaUI per formula overlays
 * indicators, keyed by formula model and mapped with the frame's x and this board's y. Each full
 * draw puts three round buttons at the right edge. When the viewport changes it adds a crosshair
 * close line and a summary row that chains every overlay's values. Size changes are pushed to the
 * frame as master dimensions. Creating a formula dataset registers an overlay and starts its
 * updates, and destroying one removes it. Creating a historic dataset applies its layout, requests
 * a redraw and notifies the board.
 */
using System;
using System.Collections.Generic;
using ZalmeLin.Chart.Controls;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Chart;

using Base.Board.Core;
using Base.Drawing.Context;
using Base.Drawing.Calculus.Timeline;
using Base.Drawing.Calculus.Scale;
using Base.Drawing.Enumerations;

using Base.DataSet.Historic;
using Base.DataSet.Formula;
using Base.DataSet;


using ZalmeLin.Chart.Drawing.Planes;
using OxyPlot;
using Base.Maths.Formulas.Base;

namespace ZalmeLin.Chart.Drawing.Panels
{
    internal class MasterPanel : BaseSeriesPanel
	{
		// Historic		
		private HistoricUI historicUI;
        /// <summary>
        /// Keyed by the formula model object, the same key used when removing it and on style
        /// changes; Add throws if one model is created twice.
        /// </summary>
        private Dictionary<object, FormulaUI> formulas = new Dictionary<object, FormulaUI>();

		internal MasterPanel(FrameContext frameCtx, IBoardContext boardCtx)
			: base(frameCtx, boardCtx)
		{
			SelectedPanel = this;
            historicUI = new HistoricUI(frameCtx);            
		}

		protected override void DrawAll()
		{
			base.DrawAll();
		}

		protected virtual void DrawRealTime()
		{
			base.DrawRealTime();
		}

		public override void OnSize(double w, double h)
		{
			base.OnSize(w, h);
			// The frame is told the master panel's size on every resize.
			FrameCtx.SetMasterDimensions(w, h);
		}

		protected override void OnUpdateSummary(IRenderContext rc)
		{
            if (!BoardCtx.IsValid) return;

			ScreenPoint p = new ScreenPoint(1, 1);

			foreach (FormulaUI fModel in formulas.Values)
			{
				// p is passed by ref, so each formula's summary continues where the previous one
				// ended, in dictionary order.
				FormulaPanel.OnUpdateSummary(rc, FrameCtx, fModel.FormulaContext, ref p);
			}
		}

		private void UpdateSummaryRealtime()
		{
			if (!BoardCtx.IsValid) return;
		}

		protected override void OnFormulaDataSetCreated(FormulaModelInfo model)
		{
			FormulaContext formulaCtx = FrameCtx.GetSlave(model) as FormulaContext;
			// The true flag marks the formula as an overlay on the master chart, drawn with the
			// master board's y scale.
			FormulaUI formula = new FormulaUI(
				FrameCtx,
				formulaCtx,
				true,
				(x, y) =>
					{
						return new ScreenPoint(FrameCtx.Fx(x), BoardCtx.Fy(y));
					}
				);

			formulas.Add(model, formula);

			formulaCtx.Formula.FormulaStyleChanged += OnFormulaStyleChanged;
			// Updates start at once here, whereas FormulaPanel waits for its first OnSize.
			FrameCtx.StartUpdatingFormulaDataSet(model);
		}

		private void OnFormulaStyleChanged(object sender, EventArgs e)
		{
			FormulaDataSet result = sender as FormulaDataSet;
			// The dataset's formulaModelInfo must be the key stored in OnFormulaDataSetCreated, or
			// the indexer throws KeyNotFoundException.
			formulas[result.formulaModelInfo].StyleChanged();
		}

		protected override void OnFormulaDataSetUpdated(object id, EventArgs e)
		{
			base.OnFormulaDataSetUpdated(id, e);

			FormulaEventArgs fe = e as FormulaEventArgs;

			switch (fe.Mode)
			{
				case CalculateMode.Complete: DrawAll(); break;
				case CalculateMode.Partial: DrawRealTime(); break;
			}
		}

		protected override void OnFormulaDataSetDestroyed(object id)
		{
			// Remove is silent for an unknown id, but the GetSlave lookup below must still find a
			// FormulaContext.
			formulas.Remove(id);

			FormulaContext ctx = FrameCtx.GetSlave(id) as FormulaContext;
			ctx.Formula.FormulaStyleChanged -= OnFormulaStyleChanged;
		}

		private void UpdateCodeBlock()
		{
		}

		protected override void OnHistoricDataSetCreated(HistoricModelInfo model)
		{
			base.OnHistoricDataSetCreated(model);

			// The layout is set before DrawAll so the requested redraw already uses it.
			historicUI.SetLayout(model.Layout);

			UpdateCodeBlock();
			DrawAll();

			NotifyBoard(HostEventType.DataProviderChanged);
		}

        protected override void OnWorkspaceLoaded(object sender, EventArgs e)
        {
            // The master panel always reads geometries at ids (0, 0), unlike formula panels, which
            // use their synced ids.
            String Xml = FrameCtx.Study.GetGeometriesXml(0, 0);
            if (Xml != null) ReadXml(Xml);
        }

		protected override void OnHistoricDataSetUpdated(OperationInfo result)
		{
			base.OnHistoricDataSetUpdated(result);
			UpdateSummaryRealtime();
			UpdateCodeBlock();			
		}

        private void DrawButtons(IRenderContext rc)
        {
            // w is the circle radius, and the centres are 2w apart: with FontScale 1 they are at y
            // = 20, 60 and 100, x = width − 20.
            double w = 20 * OxyPlot.BaseModel.FontScale;
            var p = new ScreenPoint(PlotArea.Width - w, w);
            // The first button shows a red "-" when the stock is in the self list and a green "+"
            // otherwise.
            bool stockInSelfStock = Globals.isSelfStock(FrameCtx.StockItem);
            OxyColor cor = stockInSelfStock ? OxyColors.Red : OxyColors.Green;

            rc.DrawCircle(p, w, OxyColors.Transparent, OxyColors.Red, 1);
            rc.DrawText(p, stockInSelfStock ? "-" : "+", cor, null, 20, 500, 0, OxyPlot.HorizontalAlignment.Center, OxyPlot.VerticalAlignment.Middle);

            cor = OxyColors.Red;
            p += new ScreenVector(0, w * 2);
            rc.DrawCircle(p, w, OxyColors.Transparent, OxyColors.Red, 1);
            rc.DrawText(p, "<", cor, null, 20, 500, 0, OxyPlot.HorizontalAlignment.Center, OxyPlot.VerticalAlignment.Middle);
            
            p += new ScreenVector(0, w * 2);
            rc.DrawCircle(p, w, OxyColors.Transparent, OxyColors.Red, 1);
            rc.DrawText(p, ">", cor, null, 20, 500, 0, OxyPlot.HorizontalAlignment.Center, OxyPlot.VerticalAlignment.Middle);

        }

		private void DrawChart(IRenderContext rc, bool OnlyLast)
		{
			if (!FrameCtx.IsInicialized)
				return;

			// Para dar refresh em novos dados só quando estiver mostrando o ultimo candletick
			if (OnlyLast && !FrameCtx.IsLastDataVisible)
				return;

			//Cada forumula tem que pegar a cor 0, senão começam em cores diferentes
			ZalmeLin.Chart.Drawing.Planes.FormulaUI.currentColorIndex = 0;

			// Desenha os gráficos do Historic Panel
			DrawChartCore(rc, OnlyLast);

			DrawFormulasCore(rc, OnlyLast);
		}

		protected override void OnDrawAll(IRenderContext rc, int DrawFlag)
		{
			// The buttons are drawn before the data check, so they show even with no records.
			DrawButtons(rc);

			if (!FrameCtx.IsInicialized || FrameCtx.Proxy.RecordCount <= 0)
				return;

			#region DRAW_MODEL_UPDATED

			if ((DrawFlag & DrawFlags.DRAW_MODEL_UPDATED) != 0)
			{			   
				DrawChart(rc, false);
			}

			#endregion

			#region DRAW_VIEW_PORT_UPDATED

			if ((DrawFlag & DrawFlags.DRAW_VIEW_PORT_UPDATED) != 0)
			{

				//draw last close horizontal line

				if (FrameCtx.isCrossVisible)
				{
					var y = FrameCtx.CurrentClose;
					var ly = FrameCtx.Master.Fy(y);
					// The close line is drawn only when its y falls strictly inside the panel
					// height.
					if (ly > 0 && ly < PlotArea.Height)
					{
						rc.DrawLine(0, ly, PlotArea.Width, ly, pen, true);
						var s = y.ToString(FrameCtx.StockItem.Format);
						// On the left half the label starts at the cross x; on the right half it
						// is right-aligned to end 1 pixel before it.
						if (FrameCtx.CrossPoint.X < PlotArea.Width / 2)
						{
							rc.DrawText(new ScreenPoint(FrameCtx.CrossPoint.X, ly), s, OxyTheme.ForeColor);
						}
						else
						{
							rc.DrawText(new ScreenPoint(FrameCtx.CrossPoint.X - 1, ly), s, OxyTheme.ForeColor, null, 13d, 500d, 0d, HorizontalAlignment.Right);
						}
					}
				}

				// Passing true limits this redraw to the latest data and skips it entirely unless
				// the last bar is visible.
				DrawChart(rc, true);

				OnUpdateSummary(rc);
			}

			#endregion
		}

		protected override void OnDrawRealTime(IRenderContext rc)
		{
			OnDrawAll(rc, DrawFlags.DRAW_MODEL_UPDATED | DrawFlags.DRAW_VIEW_PORT_UPDATED);
		}

		private void DrawChartCore(IRenderContext rc, bool OnlyLast)
		{
			//Vai redesenhar tudo!
			if (rc == null) { InvalidatePlot(false); return; }

			// Price series first, then the percentual line, then the formulas, so overlays are
			// painted over the prices.
			historicUI.Draw(rc, FrameCtx, BoardCtx, OnlyLast);

			DrawPctLine(rc);
		}

		private void DrawFormulasCore(IRenderContext rc , bool OnlyLast)
		{
			foreach (object id in formulas.Keys) DrawFormulaCore(rc, OnlyLast, id);
		}

		private void DrawFormulaCore(IRenderContext rc, bool OnlyLast, object id)
		{
			FormulaContext FormulaCtx = FrameCtx.GetSlave(id) as FormulaContext;
			// Formulas whose context cannot draw yet are skipped.
			if (FormulaCtx.CanDrawFormula)
				formulas[id].Draw(rc, FrameCtx, BoardCtx, OnlyLast);
		}

		private void DrawPctLine(IRenderContext rc)
		{
			if (FrameCtx.Transformer.DataTransform == TransformType.Percentual)
			{
				// In percentual mode a red line spans from the left to the right visible record,
				// at the y of the Proxy value in column 4 of the leftmost record.
				double y = BoardCtx.Fy(FrameCtx.Proxy[FrameCtx.Left, 4]);
				rc.DrawLine(FrameCtx.Fx(FrameCtx.Left), y, FrameCtx.Fx(FrameCtx.Right), y,
					new OxyPen(OxyColors.Red, 1, LineStyle.Solid, LineJoin.Miter), true);
			}
		}

		internal void SetChartLayout(HistoricLayout layout)
		{
			// Applies a new layout to the price series and requests a full redraw.
			historicUI.SetLayout(layout);
			DrawAll();
		}
    }
}
