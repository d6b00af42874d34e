/*
 * Paints the value scale beside a formula panel. It draws a red border, then a text label and a
 * short tick at the y of each price level the board context yields. Drawing happens only when the
 * DRAW_MODEL_UPDATED flag is set. Complete calculations trigger a full repaint and Partial ones
 * the real-time path. In percentual mode negative levels are labelled with NegativePctBrush.
 */
using System;
using System.Collections.Generic;


using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Drawing.Panels.Scale;

using Base.Board.Core;
using Base.Drawing.Calculus.Timeline;
using Base.Drawing.Calculus.Scale;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;

using Base.DataSet.Formula;
using Base.Maths.Formulas.Base;

using OxyPlot;
using OxyPlot.Series;

namespace ZalmeLin.Chart.Drawing.Panels
{
    internal sealed class FormulaScalePainter : BaseScalePainter
	{
		public FormulaScalePainter(FrameContext frameCtx, IBoardContext boardCtx)
			: base(frameCtx, boardCtx)
		{ }

		protected override void OnFormulaDataSetUpdated(object id, System.EventArgs e)
		{
			// Any args other than FormulaEventArgs make the switch throw; unknown modes are
			// ignored.
			FormulaEventArgs fe = e as FormulaEventArgs;

			switch (fe.Mode)
			{
				case CalculateMode.Complete: DrawAll(); break;
				case CalculateMode.Partial: DrawRealTime(); break;
			}
		}

		protected override void OnDrawAll(IRenderContext rc, int DrawFlag)
		{
			//
			// The flag for drawing the Scale is DRAW_MODEL_UPDATED
			//
			if (0 == (DrawFlag & DrawFlags.DRAW_MODEL_UPDATED))
				return;

			//
			// Draw a border box
			//
			if ((DrawFlag & DrawFlags.DRAW_MODEL_UPDATED) != 0)
			{
				// Width and height are both reduced by one so the right and bottom edges stay
				// inside the plot area.
				OxyRect rect = new OxyRect(0, 0, PlotArea.Width - 1, PlotArea.Height - 1);
				rc.DrawRectangle(rect, OxyColors.Transparent, OxyColors.Red);
			}

			//
			// Draw out Y levels and axes and add to ScaleRect
			//
			BoardCtx.ForEachPrice(
				ps =>
				{
					double np = BoardCtx.NormalizePrice(ps.Price);
					double iy = BoardCtx.Fy(np);
					// A NaN y means the level cannot be placed on this board, so neither label nor
					// tick is drawn.
					if (!double.IsNaN(iy))
					{

						string priceString = BoardCtx.FormatPrice(ps.Price);

						OxyColor OXY_TEXT_BRUSH;
						if (FrameCtx.Transformer.DataTransform == TransformType.Percentual)
						{
							// Only in percentual mode are negative levels coloured differently;
							// every other level uses TextBrush.
							if (ps.Price < 0)
								OXY_TEXT_BRUSH = NegativePctBrush;
							else
								OXY_TEXT_BRUSH = TextBrush;
						}
						else
							OXY_TEXT_BRUSH = TextBrush;

						// The label starts 5 pixels from the left and 9 above the level; the tick
						// runs from x 0 to 2 at the level itself.
						rc.DrawText(new ScreenPoint(5, iy - 9), priceString, OXY_TEXT_BRUSH);
						rc.DrawLine(
							new List<ScreenPoint>() { new ScreenPoint(0, iy), new ScreenPoint(2, iy) }, 
							TextBrush, 1, dashArray:null, lineJoin:LineJoin.Miter, aliased:false);
					}
				}
			);

			//
			// Draw out real time hints
			//
			if (IsRtLabelEnabled)
			{
				OnDrawRealTime(rc);
			}
		}

		protected override void OnDrawRealTime(IRenderContext rc)
		{
			//do nothing
		}
	}
}
