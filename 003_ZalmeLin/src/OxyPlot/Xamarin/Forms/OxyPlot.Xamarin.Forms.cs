using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Base.Drawing.Enumerations;

namespace OxyPlot.Xamarin.Forms {
    public static class ExtensionMethods
    {
        /// <summary>
        /// Convert an <see cref="OxyColor"/> to a Xamarin.Forms color.
        /// </summary>
        /// <returns>The Xamarin.Forms color.</returns>
        /// <param name="c">The color</param>
        public static global::Xamarin.Forms.Color ToXamarinForms(this OxyColor c)
        {
            // OxyColor channels are bytes 0–255 and FromRgba(int...) takes that same range, so no
            // scaling is needed here.
            return global::Xamarin.Forms.Color.FromRgba((int)c.R, (int)c.G, (int)c.B, (int)c.A);
        }

        /// <summary>
        /// Convert a Xamarin.Forms color to an <see cref="OxyColor" />.
        /// </summary>
        /// <returns>The OxyPlot color.</returns>
        /// <param name="c">The color</param>
        public static OxyColor ToOxyColor(this global::Xamarin.Forms.Color c)
        {
            // Forms channels are doubles in 0–1; scale to bytes, e.g. 0.5 * 255 = 127.5 truncates
            // to 127, so a round trip can lose one step.
            return OxyColor.FromArgb((byte)(c.A * 255), (byte)(c.R * 255), (byte)(c.G * 255), (byte)(c.B * 255));
        }
    }


    /// <summary>
    /// Provides a Xamarin.Forms.View that can be used for plotting.
    /// </summary>
    public class PlotView : View

    {

        /// <summary>
        /// The model property.
        /// </summary>
	    public static readonly BindableProperty ModelProperty = BindableProperty.Create<PlotView, BaseModel>(
            p => p.Model, null, BindingMode.OneWay);

        /// <summary>
        /// The draw mask property.
        /// </summary>

		public static readonly BindableProperty DrawMaskProperty = BindableProperty.Create<PlotView, int>(
			p => p.DrawMask, DrawFlags.DRAW_VIEW_PORT_UPDATED, BindingMode.OneWay);

		/// <summary>
		/// Gets or sets a value indicating whether this is initialized.
		/// </summary>
		/// <value><c>true</c> if it is initialized; otherwise, <c>false</c>.</value>
			public static bool IsRendererInitialized { get; set; }

        /// <summary>
        /// Throws if the platform renderer has not set IsRendererInitialized, so every platform
        /// project must call its Init before any PlotView is built.
        /// </summary>
        public PlotView ()
		{
			if (!IsRendererInitialized) {
				var message = "Renderer is not initialized.";
				// On platforms not listed the message carries no setup hint, but the exception is
				// still thrown.
				switch (Device.OS)
				{
					case TargetPlatform.WinPhone:
						message += "\nRemember to add `OxyPlot.Xamarin.Forms.Platform.WP8.PlotViewRenderer.Init();` after `Xamarin.Forms.Forms.Init();` in the Windows Phone app project.";
						break;

					case TargetPlatform.Android:
						message += "\nRemember to add `OxyPlot.Xamarin.Forms.Platform.Android.PlotViewRenderer.Init();` after `Xamarin.Forms.Forms.Init();` in the Android app project.";
						break;

					case TargetPlatform.iOS:
						message += "\nRemember to add `OxyPlot.Xamarin.Forms.Platform.iOS.PlotViewRenderer.Init();` after `Xamarin.Forms.Forms.Init();` in the iOS app project.";
						break;
				}

				throw new InvalidOperationException(message);
			}
			BackgroundColor = global::Xamarin.Forms.Color.Transparent;
			// Size changes push the new size to the model; the handler skips a null Model and
			// assumes a set Model implements IPlotModel.
			SizeChanged += PlotView_SizeChanged;
		}

		/// <summary>
		/// Handles the plot size changed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">The size changed event arguments.</param>
		private void PlotView_SizeChanged (object sender, EventArgs e)
		{
			// Bit 2 of DrawMask gates size propagation; the default of 2 leaves it on, and
			// clearing that bit stops OnSize calls.
			if ((DrawMask & DrawFlags.DRAW_VIEW_PORT_UPDATED) == 0 || Model == null)
				return;
			Rectangle r = this.Bounds;
			Model.OnSize (AndroidScale (r.Width), AndroidScale (r.Height));
		}


		/// <summary>
		/// Gets or sets the model.
		/// </summary>
		/// <value>The model.</value>
		public BaseModel Model {
			get { return (BaseModel)base.GetValue (PlotView.ModelProperty); }
			set { base.SetValue (PlotView.ModelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the drawing mask.
		/// </summary>
		/// <value>The draw mask.</value>
		public int DrawMask {
			get {return (int)base.GetValue (PlotView.DrawMaskProperty);}
			set {base.SetValue (PlotView.DrawMaskProperty, value);}
		}

		/// <summary>
		/// Multiplies by the global BaseModel.FontScale on every platform, so the model receives
		/// scaled units rather than raw Forms units.
		/// </summary>
		double AndroidScale (double V)
		{
			return BaseModel.FontScale * V;
		}
    }

	/// <summary>
	/// A text label used as a toggle button, whose colour shows whether it is active.
	/// </summary>
	class PlotButton : global::Xamarin.Forms.Label
    {
        bool _isActive;
        #region Constructors

        public PlotButton()
            : base()
        {

        }

        #endregion

        #region Properties
        public bool isActive
        {
            get
            {
                return _isActive;
            }

            // The colour is set only here, so a new button keeps its default text colour until
            // isActive is first assigned; both colours come from the current OxyTheme.
            set
            {
                _isActive = value;
                if (_isActive)
                {
                    this.TextColor = OxyTheme.UpColor.ToXamarinForms ();
                }
                else
                {
					this.TextColor = OxyTheme.ButtonColor.ToXamarinForms ();
				}
            }
        }

		#endregion

		protected override void OnSizeAllocated (double width, double height)
		{
			base.OnSizeAllocated (width, height);
		}
    }
}
