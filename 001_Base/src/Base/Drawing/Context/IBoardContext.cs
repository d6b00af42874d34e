/*
 * Abstract base that turns a price range into vertical pixel positions for one board.
 * ComputeFrameAmplitude resets YRange, calls the subclass hook for the current mode and, when this
 * context owns its scale, passes the range and net height to the generator. Fy and InverseFy then
 * map prices to device y and back through the frame's DataTransformer. A Height change triggers a
 * recompute once the first computation has run.
 */
using System;

using Base.Drawing.Calculus;
using Base.Drawing.Calculus.Scale;
using Base.Drawing.Enumerations;
using Base.Xml;
using Base.DataSet.Historic;


namespace Base.Drawing.Context
{
    /// <summary>
    /// Provide a single-price range "vertical scale range" and
    /// manage all price related calculation.
    /// </summary>
    public abstract class IBoardContext
    {
        #region Fields (8)
        PriceScaleGenerator generator;

        AmplitudeCalcMode amplitudeMode;
        bool isInitialized;
        double originalTop;
        double originalBottom;
        double height;

        #endregion Fields

        #region Events (1)

        public event EventHandler LogicFrameScrolledVertical;

        #endregion Events

        #region Properties (7)

        ThicknessData margin { get { return FrameCtx.Margin; } }

        /// <summary>
        /// This is the drawable height between the frame's top and bottom margins, used by Fy,
        /// InverseFy and scale generation.
        /// </summary>
        double netHeight { get { return Height - (margin.Top + margin.Bottom); } }

        internal IFrameContext FrameCtx { get; set; }
        internal VerticalRange YRange { get; set; }
        internal IXmlFragment GeometriesFragment { get; set; }

        /// <summary>
        /// This and the other members that call generator need a scale-owning context, because only
        /// that kind creates one.
        /// </summary>
        public double ScaleMultiplier { get { return generator.Multiplier; } }
        public double Top { get { return YRange.Top; } }
        public double Bottom { get { return YRange.Bottom; } }
        public double Height
        {
            get { return height; }
            set
            {
                // Height starts as NaN, so the first assignment always counts as a change because
                // NaN never equals any value.
                if (height != value)
                {
                    height = value;
                    onHeightChanged();
                }
            }
        }

        public bool IsValid { get { return YRange.IsValid && FrameCtx.RecordCount > 0; } }
        #endregion Properties

        #region Abstract

        protected abstract void OnComputeAmplitudeAuto();
        protected abstract void OnComputeAmplitudeFix();

        internal abstract PriceScaleGenerator CreateScaleGenerator();

        #endregion

        bool isScaleOwner = true;
        /// <summary>
        /// CreateScaleGenerator runs here, before the derived constructor body, so subclass fields
        /// are not yet set when it is called.
        /// </summary>
        internal IBoardContext(IFrameContext frameCtx, bool isScaleOwner)
        {
            FrameCtx = frameCtx;
            YRange = new VerticalRange();
            this.isScaleOwner = isScaleOwner;

            // FORCE the first repaint
            height = double.NaN;

            if (isScaleOwner)
                generator = CreateScaleGenerator();
        }

        public void ResetContext()
        {
            YRange.Reset();
            amplitudeMode = AmplitudeCalcMode.Auto;
        }

        private void onHeightChanged()
        {
            // The recompute is skipped until ComputeFrameAmplitude has run once, and also while
            // data is downloading or a reset is pending.
            if (isInitialized && !FrameCtx.Proxy.IsDownloadInProgress && !FrameCtx.IsResetPending)
                ComputeFrameAmplitude();
        }

        double inverseTx(double value) { return FrameCtx.Transformer.InverseTx(value); }
        double tx(double value) { return FrameCtx.Transformer.Tx(value); }

        public void ComputeFrameAmplitude()
        {
            lock (this)
            {
                switch (amplitudeMode)
                {
                    case AmplitudeCalcMode.Auto:
                        YRange.Reset();
                        OnComputeAmplitudeAuto();
                        originalTop = YRange.Top;
                        originalBottom = YRange.Bottom;
                        break;
                    case AmplitudeCalcMode.Fix:
                        YRange.Reset();
                        OnComputeAmplitudeFix();
                        originalTop = YRange.Top;
                        originalBottom = YRange.Bottom;
                        break;
                }

                // The generator is skipped when the margins leave no positive height to lay out.
                if (isScaleOwner && netHeight > 0)
                    generator.Generate(YRange, netHeight);
            }

            isInitialized = true;
        }

        public double NormalizePrice(double price)
        {
            // In percentual mode the generator converts the value. Other modes return the price
            // unchanged.
            if (FrameCtx.Transformer.DataTransform == TransformType.Percentual)
                return generator.FromPercent(price);

            return price;
        }

        public double Fy(double y)
        {
            if (!FrameCtx.Transformer.IsValid(y) || !FrameCtx.Transformer.IsValid(YRange.Bottom))
                return double.NaN;

            // A flat range would divide by zero, so the value is placed in the middle of the
            // drawable area.
            if (YRange.Top == YRange.Bottom)
            {
                return netHeight / 2 + margin.Top;
            }

            // Example: with Bottom 90, Top 110, margins 10 and Height 220, price 100 gives y1 0.5.
            // The method returns 10 + 200 - 100 = 110, because device y grows downward.
            double y1 = (tx(y) - tx(YRange.Bottom)) / (tx(YRange.Top) - tx(YRange.Bottom));

            return margin.Top + netHeight - y1 * netHeight;
        }

        public double InverseFy(double devY)
        {
            double bottom = YRange.Bottom;
            double top = YRange.Top;
            var rangeHeight = netHeight; // netrect.Height

            var rateTop = tx(top) - tx(bottom);

            var relY = devY - margin.Top;   //netrect.Top

            // Reverses Fy. Device y 110 in the same setup gives relY 100 and fraction 0.5, which
            // maps back to price 100.
            return inverseTx(rateTop * ((rangeHeight - relY) / rangeHeight) + tx(bottom));
        }

        internal void ForEachPrice(Action<PriceSeparator> action)
        {
            generator.ForEach(action);
        }

        public string FormatPrice(double price)
        {
            return generator.FormatPrice(price);
        }
    }
}
