/*
 * Shows one formula in its own panel. A FormulaUI maps data x through the frame and values y
 * through this panel's board scale. The first OnSize starts the formula dataset updates. When the
 * dataset is created, the FormulaUI is built and style changes are subscribed. Each update event
 * then picks a full repaint or a real-time one, and destruction unsubscribes. OnDrawAll paints the
 * whole series on the model flag, and on the viewport flag it paints the latest part and the
 * summary row. The static OnUpdateSummary writes the formula's name and its values at the current
 * item, and MasterPanel reuses it.
 */
using System;


using ZalmeLin.Chart.Controls;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Drawing.Paths;

using Base.Board.Core;
using Base.Drawing.Calculus.Timeline;
using Base.Drawing.Calculus.Scale;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;

using Base.DataSet;
using Base.DataSet.Formula;
using Base.Maths.Formulas.Base;

using OxyPlot;
using FormulaContext = Base.Drawing.Context.FormulaContext;

namespace ZalmeLin.Chart.Drawing.Panels
{
    internal class FormulaPanel : BaseSeriesPanel
	{
		private bool _IsUpdated;
		private ZalmeLin.Chart.Drawing.Planes.FormulaUI _FormulaUI;
		/// <summary>
		/// Keeps OnSize from starting the formula dataset more than once; later resizes only update
		/// the height.
		/// </summary>
		private bool _IsStartedFormula;

		public object FormulaId
		{
			get
			{
				// The panel expects BoardCtx to be a FormulaContext; any other context gives null
				// from the cast and the property access throws.
				return (BoardCtx as FormulaContext).Formula.formulaModelInfo;
			}
		}

		public FormulaPanel(FrameContext frameCtx, IBoardContext boardCtx)
			: base(frameCtx, boardCtx)
		{ }

		public override void OnSize(double w, double h)
		{
			base.OnSize(w, h);
			BoardCtx.Height = h;

			if (!_IsStartedFormula)
			{
				_IsStartedFormula = true;
				FrameCtx.StartUpdatingFormulaDataSet(FormulaId);
			}
		}

		public static void OnUpdateSummary(IRenderContext rc, FrameContext frameCtx, FormulaContext formulaContext, ref ScreenPoint p)
		{
			// Gap left after each text item, scaled with the font: a FontScale of 1.5 gives 10.5
			// pixels.
			double rightPanelWidth = 7d * BaseModel.FontScale;

			FormulaDataSet formula = formulaContext.Formula;
			// With no records nothing is drawn, not even the name, and p is left unchanged, so a
			// caller chaining summaries continues at the same spot.
			if (formula.RecordCount < 1) return;

			string txt1 = formula.Display;
			rc.DrawText(p, txt1, OxyTheme.ForeColor, null, 13d, 500d);

			// Moves p right by the text width plus the gap. Because p is passed by ref, the caller
			// receives the end position, and MasterPanel chains several formulas on one row this
			// way.
			p += new ScreenVector(rc.MeasureText(txt1, null, 13d, 500d).Width + rightPanelWidth, 0);

			// Every adjust mode other than Screen formats values with the stock's format string;
			// Screen mode formats them through the context's FormatPrice.
			bool isStockMode = formulaContext.AdjustMode != FormulaAdjustMode.Screen;
			int i = frameCtx.CurrentItem;
			// If the current item is outside the formula's records, only the name is shown.
			if (i < 0 || i >= formula.RecordCount) return;

			var fmt = frameCtx.StockItem.Format;

			foreach (FormulaOutputItem line in formulaContext.Formula.Lines)
			{
				DataSerial s = formula[line.Name];
				if (s == null) continue;
				// A value is printed only once the line has a start index and the current item has
				// reached it; otherwise "-" is shown. With StartIndex 9 and i = 5 the text is
				// "Name:-", and with i = 12 it is the value at 12.
				var txt2 = line.Name +
						   ":" +
						   ((line.StartIndex >= 0) && (i >= line.StartIndex) ? (isStockMode ?
							s[i].ToString(fmt) : formulaContext.FormatPrice(s[i])) : "-");
				rc.DrawText(p, txt2, line.Stroke, null, 13d, 500d);
				p += new ScreenVector(rc.MeasureText(txt2, null, 13d, 500d).Width + rightPanelWidth, 0);
			}
		}

		protected override void OnUpdateSummary(IRenderContext rc)
		{
			ScreenPoint p = new ScreenPoint(1, 1);
			OnUpdateSummary(rc, FrameCtx, BoardCtx as FormulaContext, ref p);
		}

		protected override void OnFormulaDataSetCreated(FormulaModelInfo model)
		{
			FormulaContext formulaCtx = BoardCtx as FormulaContext;
			// The false flag distinguishes this stand-alone use from the MasterPanel overlay,
			// which passes true. The lambda converts data coordinates to screen points, x on the
			// shared frame axis and y on this board.
			_FormulaUI = new Planes.FormulaUI(
				FrameCtx,
				formulaCtx,
				false,
				(x, y) =>
					{
						return new ScreenPoint(FrameCtx.Fx(x), BoardCtx.Fy(y));
					}
				);

			// This subscription is removed again in OnFormulaDataSetDestroyed.
			formulaCtx.Formula.FormulaStyleChanged += OnFormulaStyleChanged;
			base.OnFormulaDataSetCreated(model);
		}

		protected override void OnFormulaDataSetUpdated(object id, EventArgs e)
		{
			base.OnFormulaDataSetUpdated(id, e);

			// The args must be FormulaEventArgs, or fe is null and the switch throws. Modes other
			// than Complete and Partial request no repaint.
			FormulaEventArgs fe = e as FormulaEventArgs;

			switch (fe.Mode)
			{
				case CalculateMode.Complete: DrawAll(); break;
				case CalculateMode.Partial: DrawRealTime(); break;
			}

			_IsUpdated = true;
		}

		protected override void OnFormulaDataSetDestroyed(object id)
		{
			SelectionManager.SelectionChanged -= OnManagerSelectionChanged;
			FormulaContext formulaCtx = BoardCtx as FormulaContext;
			formulaCtx.Formula.FormulaStyleChanged -= OnFormulaStyleChanged;
			base.OnFormulaDataSetDestroyed(id);
		}

		protected override void OnWorkspaceLoaded(object sender, EventArgs e)
		{
			FormulaContext formulaCtx = BoardCtx as FormulaContext;

			FormulaModelInfo model = formulaCtx.Formula.ModelInfo as FormulaModelInfo;

			// Stored drawings are read from the study only when both synced ids are non-negative.
			int frameId = model.Sync.FrameId;
			int boardId = model.Sync.BoardId;

			if (frameId >= 0 && boardId >= 0)
			{
				string Xml = FrameCtx.Study.GetGeometriesXml(frameId, boardId);
				if (Xml != null) ReadXml(Xml);
			}
		}

		private void OnFormulaStyleChanged(object sender, EventArgs e)
		{
			// _FormulaUI exists here because the handler is subscribed only after it is built in
			// OnFormulaDataSetCreated.
			_FormulaUI.StyleChanged();
		}

		protected override void OnDrawAll(IRenderContext rc, int DrawFlag)
		{
			FormulaContext formulaContext = BoardCtx as FormulaContext;

			//
			// if there is no formula to draw let's just go out
			//
			if (!formulaContext.CanDrawFormula)
				return;

			if ((DrawFlag & DrawFlags.DRAW_MODEL_UPDATED) != 0)
			{
				// The colour index is reset before each full draw so the formula's lines get the
				// same colours on every repaint.
				ZalmeLin.Chart.Drawing.Planes.FormulaUI.currentColorIndex = 0;
				_FormulaUI.Draw(rc, FrameCtx, BoardCtx, false);
			}

			if ((DrawFlag & DrawFlags.DRAW_VIEW_PORT_UPDATED) != 0)
			{
				ZalmeLin.Chart.Drawing.Planes.FormulaUI.currentColorIndex = 0;
				// On a viewport change only the latest part is redrawn, and only while the last
				// data is on screen; the summary is refreshed either way.
				if (FrameCtx.IsLastDataVisible)
				{
					_FormulaUI.Draw(rc, FrameCtx, BoardCtx, true);
				}
				OnUpdateSummary(rc);
			}
		}

		protected override void OnDrawRealTime(IRenderContext rc)
		{
			OperationInfo oi = new OperationInfo(null);
			oi.UpdatedCount = 1;

			FormulaContext formulaContext = BoardCtx as FormulaContext;

			//
			// if there is no formula to draw let's just go out
			//
			if (!formulaContext.CanDrawFormula)
				return;

			// Skips the draw when IsUpdateLastOnly is true and the last data point is scrolled out
			// of view.
			if (IsUpdateLastOnly(null) && !FrameCtx.IsLastDataVisible)
				return;

			_FormulaUI.Draw(rc, FrameCtx, BoardCtx, true);
		}
	}
}
