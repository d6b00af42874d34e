/*
 * Draws a one-line price header for the item in CurrentItem: the close with its percent and
 * absolute change, then open, high and low, left to right. Setting CurrentItem moves this panel's
 * viewer registration to the new item, and Update asks for a repaint. Draw takes the crosshair
 * record from FrameCtx when the crosshair is visible or the item's close is invalid; otherwise it
 * uses a record the item fills into a reused buffer.
 */
using OxyPlot;
using Base.DataSet.Historic;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Pages.Chart;
using ZalmeLin.Chart.Controls;
using Base.DataSet;

namespace ZalmeLin.Controls
{
    class HeaderManager :ZalmeLin.Chart.Controls.BasePanel, ZalmeLin.Chart.Pages.Models.IViewer
    {
        public HeaderManager(FrameContext FrameCtx)
        {
            this.FrameCtx = FrameCtx;
        }

        public StockItem _currentItem;
        /// <summary>
        /// The setter calls addView on the new value, so it expects a non-null item. Removing the
        /// panel from the old item first keeps it registered with one item at a time.
        /// </summary>
        public StockItem CurrentItem
         {
             get
             {
                 return _currentItem;
             }
             set
             {
                 if (_currentItem != null)
                 {
                     _currentItem.removeView(this);
                 }
                 _currentItem = value;
                 _currentItem.addView(this);
             }
         }

        /// <summary>
        /// Reused buffer passed by ref to GetHistoryReocrd on each live draw.
        /// </summary>
        HistoricRecord _hisRecord = new HistoricRecord();
        FrameContext FrameCtx;
        /// <summary>
        /// With bSwap, fills the text's measured box with fillColor and draws the text in the theme
        /// back color, inverting the usual colored text. This method does not move p.
        /// </summary>
        private void DrawItem(IRenderContext rc, ref ScreenPoint p, string v, OxyColor fillColor, bool bSwap, int fs)
        {

            if (bSwap)
            {
                OxySize size = rc.MeasureText(v, null, fs, 500);
                rc.FillRectangle(new OxyRect(p, size), fillColor);
                fillColor = OxyTheme.BackColor;
            }
            rc.DrawText(p, v, fillColor, null, fs);
        }

        protected override void Draw(IRenderContext rc, double Width, double Height, int DrawFlag)
        {
            if (this.CurrentItem == null)
            {
                return;
            }
            int fs = 13;
            ScreenPoint p = new ScreenPoint(1, 1);
            bool bSwap = false;

            HistoricRecord rec = null;
            // When the crosshair is shown or the item's close is invalid, lastClose stays
            // FrameCtx.PreviousClose; otherwise it becomes the item's own close. A crosshair
            // beyond FrameCtx.Right leaves rec null, so the live record is used.
            double lastClose = FrameCtx.PreviousClose;
            if (FrameCtx.isCrossVisible || !CurrentItem.isValidPrice(CurrentItem.Close) )
            {
                if (FrameCtx.CurrentItem <= FrameCtx.Right)
                {
                    rec = FrameCtx.CurrentRecord;
                    lastClose = FrameCtx.PreviousClose;
                }
            }
            else
            {
                lastClose = CurrentItem.Close;
            }
            bool IsHis = true;
            if (rec == null)
            {
                IsHis = false;
                rec = _currentItem.GetHistoryReocrd(ref _hisRecord);
            }

            // Nothing is drawn when either price fails isValidPrice.
            if (!CurrentItem.isValidPrice(lastClose) || !CurrentItem.isValidPrice(rec.Close))
            {
                return;
            }
            OxyColor Color;
            Color=CurrentItem.GetUpdownColor(rec.Close-lastClose);
           
            // Highlight boxes apply only to live records, never to crosshair ones.
            bSwap = IsHis == false && CurrentItem.GetSwap((byte)FieldIndex.PriceIndex);
            string format = CurrentItem.Format;
            string str = rec.Close.ToString(format);
           
            double lastdif =rec.Close - lastClose;
            // For example, a close of 10.5 over a lastClose of 10 with format F2 gives "10.50 5.00
            // % 0.50"; the P output depends on the current culture.
            string str2 = str + " " + ((lastdif / lastClose).ToString("P")) + " " + lastdif.ToString(format);
            double gap = 5 * BaseModel.FontScale;
        
            DrawItem(rc, ref p, str2, Color, bSwap, fs);
            // Advances past the drawn text plus a font-scaled gap; the last field, low, needs no
            // advance.
            p += new ScreenVector(rc.MeasureText(str2, null, fs, 500).Width + gap, 0);

            // Only a price strictly greater than lastClose is up; a price equal to lastClose
            // counts as down.
            if (rec.Open > lastClose)
            {
                Color = OxyTheme.UpColor;
            }
            else
            {
                Color = OxyTheme.DownColor; 
            }
            bSwap = IsHis == false && CurrentItem.GetSwap((byte)FieldIndex.OpenIndex);
            str =  StockItemBase.openString + rec.Open.ToString(format);
            DrawItem(rc, ref p, str, Color, bSwap, fs);
            p += new ScreenVector(rc.MeasureText(str, null, fs, 500).Width + gap, 0);

            if (rec.High > lastClose)
            {
                Color = OxyTheme.UpColor;
            }
            else
            {
                Color = OxyTheme.DownColor; 
            }

            bSwap = IsHis == false && CurrentItem.GetSwap((byte)FieldIndex.HighIndex);
            str =   StockItemBase.highString + rec.High.ToString(format);
            DrawItem(rc, ref p, str, Color, bSwap, fs);
            p += new ScreenVector(rc.MeasureText(str, null, fs, 500).Width + gap, 0);

            if (rec.Low > lastClose)
            {
                Color = OxyTheme.UpColor;
            }
            else
            {
                Color = OxyTheme.DownColor; 
            }

            bSwap = IsHis == false && CurrentItem.GetSwap((byte)FieldIndex.LowIndex);
            str =  StockItemBase.lowString + rec.Low.ToString(format);
            DrawItem(rc, ref p, str, Color, bSwap, fs);

        }


        public void Update()
        {
            this.InvalidatePlot(false);
        }

    }

}
