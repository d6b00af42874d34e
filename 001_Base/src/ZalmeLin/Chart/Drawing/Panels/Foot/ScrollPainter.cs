/*
 * Holds the frame context and two ScrollHandler instances, left and right, each given this painter
 * as parent. It also holds static colours for the slider and the downloader.
 */
using OxyPlot;
using ZalmeLin.Chart.Pages;
using Base.DataSet.Historic;



namespace ZalmeLin.Chart.Drawing.Panels.Foot
{
    internal class ScrollPainter
    {
        private static OxyColor sliderStroke = OxyColor.FromArgb(255, 0, 102, 221);
        /// <summary>
        /// The slider and downloader share the same blue stroke; their fills differ only in alpha,
        /// 64 for the slider against 200 for the downloader.
        /// </summary>
        private static OxyColor sliderFill = OxyColor.FromArgb(64, 237, 247, 255);
        private static OxyColor downloaderStroke = OxyColor.FromArgb(255, 0, 102, 221);
        private static OxyColor downloaderFill = OxyColor.FromArgb(200, 237, 247, 255);




        private ScrollHandler handlerLeft;
        private ScrollHandler handlerRight;
        public Pages.Chart.FrameContext frameCtx;

        public ScrollPainter(Pages.Chart.FrameContext frameCtx)
        {
            this.frameCtx = frameCtx;
            this.handlerLeft = new ScrollHandler(this);
            this.handlerRight = new ScrollHandler(this);

        }
    }
}
