/*
 * Paints the master panel's value scale. It draws a red border, then a text label and a 2-pixel
 * tick at each price level the board yields, skipping levels that map to NaN. Only the
 * DRAW_MODEL_UPDATED flag triggers drawing. In percentual mode negative levels use
 * NegativePctBrush.
 */
using System.Collections.Generic;

using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Drawing.Panels.Scale;

using Base.Board.Core;
using Base.Drawing.Calculus.Timeline;
using Base.Drawing.Calculus.Scale;
using Base.Drawing.Context;
using Base.Drawing.Enumerations;

using OxyPlot;

namespace ZalmeLin.Chart.Drawing.Panels
{
    internal class MasterScalePainter : BaseScalePainter
	{
		public MasterScalePainter(FrameContext frameCtx, IBoardContext boardCtx)
			: base(frameCtx, boardCtx)
		{ }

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
			OxyRect rect = new OxyRect(0, 0, PlotArea.Width - 1, PlotArea.Height);
			// Only the width is reduced by one, so the box spans the full panel height.
			rc.DrawRectangle(rect, OxyColors.Transparent, OxyColors.Red);

			//
			// Draw out Y levels and axes and add to ScaleRect
			//
			BoardCtx.ForEachPrice(
				ps =>
				{
					double np = BoardCtx.NormalizePrice(ps.Price);
					// A NaN y means the level cannot be placed on this board, so it is skipped.
					double iy = BoardCtx.Fy(np);
					if (!double.IsNaN(iy))
					{

						string priceString = BoardCtx.FormatPrice(ps.Price);

						OxyColor OXY_TEXT_BRUSH;
						if (FrameCtx.Transformer.DataTransform == TransformType.Percentual)
						{
							if (ps.Price < 0)
								OXY_TEXT_BRUSH = NegativePctBrush;
							else
								OXY_TEXT_BRUSH = TextBrush;
						}
						else
							OXY_TEXT_BRUSH = TextBrush;

						// The label is offset 5 pixels right and 9 up from the level.
						rc.DrawText(new ScreenPoint(5,iy - 9), priceString, OXY_TEXT_BRUSH);
						rc.DrawLine(
							new List<ScreenPoint>() { new ScreenPoint(0, iy), new ScreenPoint(2, iy) },
							TextBrush, 1, dashArray: null, lineJoin: LineJoin.Miter, aliased: false);
					}
				}
			);
		}

		protected override void OnDrawRealTime(IRenderContext rc)
		{
			//do nothing
		}
	}
}
