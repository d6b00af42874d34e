using System;
using System.Collections.Generic;
using Base.Drawing.Enumerations;

namespace OxyPlot
{
	/// <summary>
	/// A model that draws itself: each view hands it a render context and its size, and the model
	/// paints through Draw. Two views may show one model, one drawing the model layer (draw flag 1)
	/// and one the view-port layer (draw flag 2). As an IPlotModel it can also be rendered by
	/// OxyPlot's own render contexts (SvgExporter), which draw both layers.
	/// </summary>
	public class BaseModel : IPlotModel
	{
		/// <summary>
		/// Device units per Forms unit (the display density on Android); sizes, fonts and pens are
		/// multiplied by it.
		/// </summary>
		public static double FontScale = 1;

		const int AllLayers = DrawFlags.DRAW_MODEL_UPDATED | DrawFlags.DRAW_VIEW_PORT_UPDATED;

		readonly List<IPlotView> views = new List<IPlotView>();

		/// <summary>
		/// Set by a touch handler that wants the following touches even when they would scroll the
		/// page (the crosshair after a long press).
		/// </summary>
		public bool forceTouch;

		/// <summary>
		/// Set by a model that handles touch-down itself, so its view passes TouchStarted to it.
		/// </summary>
		public bool handleTouchdown;

		/// <summary>
		/// Set by a model that takes no touch at all (a quote-grid cell), so its view leaves every
		/// touch to the grid under it.
		/// </summary>
		public bool noAction;

		public event EventHandler<OxyTouchEventArgs> TouchStarted;
		public event EventHandler<OxyTouchEventArgs> TouchDelta;
		public event EventHandler<OxyTouchEventArgs> TouchCompleted;
		public event EventHandler<OxyTouchEventArgs> LongPress;

		/// <summary>
		/// The drawing area, (0, 0, width, height) of the last OnSize.
		/// </summary>
		public OxyRect PlotArea { get; private set; }

		/// <summary>
		/// The view the model was last attached to.
		/// </summary>
		public IPlotView PlotView { get; private set; }

		public object Tag { get; set; }

		/// <summary>
		/// Paints the model. DrawFlag holds the layers the view asks for.
		/// </summary>
		protected virtual void Draw(IRenderContext rc, double width, double height, int DrawFlag)
		{
		}

		/// <summary>
		/// Draws the layers in drawFlag into rect; the views call this with their draw mask.
		/// </summary>
		public void Render(IRenderContext rc, OxyRect rect, int drawFlag)
		{
			Draw(rc, rect.Width, rect.Height, drawFlag);
		}

		/// <summary>
		/// Called with the new size (in device units) when the view is resized.
		/// </summary>
		public virtual void OnSize(double w, double h)
		{
			PlotArea = new OxyRect(0, 0, w, h);
		}

		public virtual void OnKeyDown(object sender, OxyKeyEventArgs e)
		{
		}

		/// <summary>
		/// Asks every view showing the model to draw it again.
		/// </summary>
		public void InvalidatePlot(bool updateData)
		{
			foreach (var view in views.ToArray())
			{
				view.InvalidatePlot(updateData);
			}
		}

		/// <summary>
		/// The raisers the native view calls with its touches (OxyPlot.Xamarin.Android.PlotView).
		/// </summary>
		public void HandleTouchStarted(OxyTouchEventArgs e)
		{
			TouchStarted?.Invoke(this, e);
		}

		public void HandleTouchDelta(OxyTouchEventArgs e)
		{
			TouchDelta?.Invoke(this, e);
		}

		public void HandleTouchCompleted(OxyTouchEventArgs e)
		{
			TouchCompleted?.Invoke(this, e);
		}

		public void HandleLongPress(OxyTouchEventArgs e)
		{
			LongPress?.Invoke(this, e);
		}

		OxyColor IPlotModel.Background
		{
			// The views are transparent and stacked over the page's background.
			get { return OxyColors.Transparent; }
		}

		void IPlotModel.Update(bool updateData)
		{
		}

		void IPlotModel.Render(IRenderContext rc, OxyRect rect)
		{
			Render(rc, rect, AllLayers);
		}

		/// <summary>
		/// A view attaches itself when it shows the model; null detaches the last one attached.
		/// </summary>
		void IPlotModel.AttachPlotView(IPlotView plotView)
		{
			if (plotView == null)
			{
				views.Remove(PlotView);
				PlotView = views.Count > 0 ? views[views.Count - 1] : null;
				return;
			}
			if (!views.Contains(plotView))
			{
				views.Add(plotView);
			}
			PlotView = plotView;
		}
	}
}
