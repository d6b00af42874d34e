/*
 * Extension overloads on OxyPlot's IRenderContext that fill in the edge-rendering mode, so the
 * charts can call each drawing method without naming one.
 */
using System.Collections.Generic;

namespace OxyPlot
{
	/// <summary>
	/// The drawing calls in the form the charts were written for, on OxyPlot's IRenderContext: an
	/// aliased shape keeps sharp edges, thickness defaults to 1.
	/// </summary>
	public static class RenderContextExtensions
	{
		/// <summary>
		/// Maps the aliased flag to an edge mode: true asks for sharp edges, false leaves the
		/// choice to the renderer.
		/// </summary>
		static EdgeRenderingMode Edges(bool aliased)
		{
			return aliased ? EdgeRenderingMode.PreferSharpness : EdgeRenderingMode.Automatic;
		}

		/// <summary>
		/// The two-point form defaults to aliased, unlike the point-list form below, so a plain
		/// DrawLine(x0, y0, x1, y1, pen) comes out sharp.
		/// </summary>
		public static void DrawLine(this IRenderContext rc, double x0, double y0, double x1, double y1, OxyPen pen, bool aliased = true)
		{
			rc.DrawLine(x0, y0, x1, y1, pen, Edges(aliased));
		}

		/// <summary>
		/// The edge mode is passed ahead of dashArray, the order that IRenderContext.DrawLine
		/// takes.
		/// </summary>
		public static void DrawLine(this IRenderContext rc, IList<ScreenPoint> points, OxyColor stroke, double thickness = 1,
			double[] dashArray = null, LineJoin lineJoin = LineJoin.Miter, bool aliased = false)
		{
			rc.DrawLine(points, stroke, thickness, Edges(aliased), dashArray, lineJoin);
		}

		/// <summary>
		/// From here on the edge mode is always Automatic, and these overloads offer no way to ask
		/// for sharp edges.
		/// </summary>
		public static void DrawLineSegments(this IRenderContext rc, IList<ScreenPoint> points, OxyColor stroke, double thickness = 1)
		{
			rc.DrawLineSegments(points, stroke, thickness, EdgeRenderingMode.Automatic);
		}

		public static void DrawPolygon(this IRenderContext rc, IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness = 1)
		{
			rc.DrawPolygon(points, fill, stroke, thickness, EdgeRenderingMode.Automatic);
		}

		public static void DrawRectangle(this IRenderContext rc, OxyRect rect, OxyColor fill, OxyColor stroke, double thickness = 1)
		{
			rc.DrawRectangle(rect, fill, stroke, thickness, EdgeRenderingMode.Automatic);
		}

		public static void DrawRectangles(this IRenderContext rc, IList<OxyRect> rectangles, OxyColor fill, OxyColor stroke, double thickness = 1)
		{
			rc.DrawRectangles(rectangles, fill, stroke, thickness, EdgeRenderingMode.Automatic);
		}

		public static void FillRectangle(this IRenderContext rc, OxyRect rect, OxyColor fill)
		{
			rc.FillRectangle(rect, fill, EdgeRenderingMode.Automatic);
		}

		public static void DrawCircle(this IRenderContext rc, ScreenPoint center, double r, OxyColor fill, OxyColor stroke, double thickness = 1)
		{
			rc.DrawCircle(center, r, fill, stroke, thickness, EdgeRenderingMode.Automatic);
		}
	}
}
