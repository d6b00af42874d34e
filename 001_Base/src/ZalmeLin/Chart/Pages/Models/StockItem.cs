// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming

using System;

using OxyPlot;

using Main = ZalmeLin.Chart.Main;

// ReSharper disable CheckNamespace
namespace ZalmeLin.Chart.Pages.Models
{
    public partial class StockItem : StockItemBase
    {
        /// <summary>
        /// Set back to false by Init; nothing in this class sets it to true.
        /// </summary>
        public bool Sended = false;         //要订阅行情
        /// <summary>
        /// PriceChange sets this to true after every snapshot update, whether or not the visible
        /// values changed.
        /// </summary>
        public bool needUpdate = false;     //原来代码模块的变量 UI线程检查这个变量，然后更新界面

        /// <summary>
        /// Shared lookup tables for every instance: entry i holds the Value slot of bid/ask level
        /// i+1, so BidAskDraw reads level i as Value[Bid[i]]. There are five entries, so only
        /// levels 1 to 5 can be addressed.
        /// </summary>
        public static byte[] BidVol = new Byte[5];
        public static byte[] AskVol = new Byte[5];
        public static byte[] Bid = new Byte[5];
        public static byte[] Ask = new Byte[5];

        /// <summary>
        /// Quote snapshot indexed by VCPIndex. GetValue reads slots 0 to 47 directly. The raw bytes
        /// at byte offset 180 (slot 45) are also read back as a 32-bit time by the DateTime
        /// properties.
        /// </summary>
        public float[] Value = new float[64];

        /// <summary>
        /// Recomputed at the end of PriceChange. While false, GetString returns only code and name,
        /// and the draw methods skip the data columns.
        /// </summary>
        public bool hasData = false;
        /// <summary>
        /// Cumulative volume at the time of the last detail entry. PriceChange compares the new
        /// volume with it to decide whether to add a trade detail or clear the list.
        /// </summary>
        public float LastVol = 0;

        public int ID;
        public string InternalCode;
        public byte exchange;
        /// <summary>
        /// Key into Main.Globals.ExchDict, used by Init and the Exchange property.
        /// </summary>
        public byte exchange2;

//格式化处理
        private static UInt32[] uintHelpder = new UInt32[1];
        /// <summary>
        /// One-element scratch buffers used to reinterpret float bytes as a uint. They are static,
        /// so all instances share the same buffer.
        /// </summary>
        private static float[] floatHelpder = new float[1];

        /// <summary>
        /// Evaluated once when the type is initialised, so a later change to BaseModel.FontScale
        /// does not update it.
        /// </summary>
        public static int nTopDelta = (int)(2 * BaseModel.FontScale);
        public static double zoomFactor = 1;
        public static double FontHeight = 0;

        public bool isHeader = false;

        /// <summary>
        /// Column spacing used by DrawItem. Draw, DrawLeft, DrawRight and DynDraw overwrite it
        /// before drawing, so the initial value only holds until the first draw.
        /// </summary>
        private double delta = 50 * BaseModel.FontScale;
        /// <summary>
        /// Column width used by DrawItem3 and DrawItem1 for the reverse-colour background
        /// rectangle. DrawRight widens it to 1.5 times delta for the volume/amount column and then
        /// restores it.
        /// </summary>
        private double fieldWidth = 50 * BaseModel.FontScale;


        /// <summary>
        /// Base text size for DynDraw and DynDrawPad. The headline price in DynDraw uses
        /// FontSize+5.
        /// </summary>
        private static int FontSize = 13;

        public static OxyColor ColorFore;
        /// <summary>
        /// Text colour used when a field is drawn reversed: the background is filled with the
        /// up/down colour and the text is drawn in this colour.
        /// </summary>
        public static OxyColor ColorBack;    //反色显示

        public StockItem()
        {
            isHeader = false;
            // 255 marks the raw exchange byte as not set.
            exchange = 255;
        }

        public StockItem(bool isHeader)
        {
            this.isHeader = isHeader;
        }

        /// <summary>
        /// Builds the format table and the bid/ask slot tables once, before any instance exists.
        /// FormatArray[d] becomes "Fd", so Format = FormatArray[Dec] in Init gives a fixed-point
        /// format with Dec decimals; for example, Dec = 2 gives "F2".
        /// </summary>
        static StockItem()
        {
            for (int i = 0; i < 10; i++)
            {
                StockItemBase.FormatArray[i] = "F" + i;
            }

            BidVol[0] = (byte) VCPIndex.BidVolume1Index;
            BidVol[1] = (byte) VCPIndex.BidVolume2Index;
            BidVol[2] = (byte) VCPIndex.BidVolume3Index;
            BidVol[3] = (byte) VCPIndex.BidVolume4Index;
            BidVol[4] = (byte) VCPIndex.BidVolume5Index;

            AskVol[0] = (byte) VCPIndex.AskVolume1Index;
            AskVol[1] = (byte) VCPIndex.AskVolume2Index;
            AskVol[2] = (byte) VCPIndex.AskVolume3Index;
            AskVol[3] = (byte) VCPIndex.AskVolume4Index;
            AskVol[4] = (byte) VCPIndex.AskVolume5Index;

            Ask[0] = (byte) VCPIndex.Ask1Index;
            Ask[1] = (byte) VCPIndex.Ask2Index;
            Ask[2] = (byte) VCPIndex.Ask3Index;
            Ask[3] = (byte) VCPIndex.Ask4Index;
            Ask[4] = (byte) VCPIndex.Ask5Index;

            Bid[0] = (byte) VCPIndex.Bid1Index;
            Bid[1] = (byte) VCPIndex.Bid2Index;
            Bid[2] = (byte) VCPIndex.Bid3Index;
            Bid[3] = (byte) VCPIndex.Bid4Index;
            Bid[4] = (byte) VCPIndex.Bid5Index;
        }

        /// <summary>
        /// Returns the stored or derived value for a field index. float.Epsilon is the sentinel for
        /// "no value", and GetString turns that sentinel into an empty string.
        /// </summary>
        private float GetValue(byte Index)
        {
            // Indexes up to 47 are stored directly in Value and are returned even when hasData is
            // false. Only derived fields above 47 depend on hasData.
            if (Index <= 47)
            {
                return Value[Index];
            }
            if (hasData)
            {
                switch ((VCPIndex) Index)
                {
                    case VCPIndex.TotalBidVolumeIndex:
                        // Sum of the five bid volume levels. For example, volumes 100, 200, 0, 50,
                        // 50 give 400.
                        return Value[(byte) VCPIndex.BidVolume1Index] + Value[(byte) VCPIndex.BidVolume2Index] + Value[(byte) VCPIndex.BidVolume3Index] + Value[(byte) VCPIndex.BidVolume4Index] + Value[(byte) VCPIndex.BidVolume5Index];
                    case VCPIndex.TotalAskVolumeIndex:
                        return Value[(byte) VCPIndex.AskVolume1Index] + Value[(byte) VCPIndex.AskVolume2Index] + Value[(byte) VCPIndex.AskVolume3Index] + Value[(byte) VCPIndex.AskVolume4Index] + Value[(byte) VCPIndex.AskVolume5Index];
                    case VCPIndex.UpDownIndex: // upDown
                        // Change against the last settlement price. Both prices must pass
                        // isValidPrice; otherwise the Epsilon sentinel is returned.
                        if (isValidPrice(VCPIndex.LastSettleIndex) && isValidPrice(VCPIndex.PriceIndex))
                            return (Value[(byte) VCPIndex.PriceIndex] - Value[(byte) VCPIndex.LastSettleIndex]);
                        return float.Epsilon;
                    case VCPIndex.UpDownRateIndex: // upDownRate
                        // Ratio minus one. For example, price 10.5 against settlement 10 gives
                        // 0.05.
                        if (isValidPrice(VCPIndex.LastSettleIndex) && isValidPrice(VCPIndex.PriceIndex))
                            return (Value[(byte) VCPIndex.PriceIndex]/Value[(byte) VCPIndex.LastSettleIndex] - 1);
                        return float.Epsilon;
                    case VCPIndex.QuakeIndex: // quake
                        // High/low range as a ratio. For example, high 11 and low 10 give 0.1.
                        // Only the low is checked, because it is the divisor.
                        if (isValidPrice(VCPIndex.LowIndex)) return (Value[(byte) VCPIndex.HighIndex]/Value[(byte) VCPIndex.LowIndex] - 1);
                        return float.Epsilon;
                    case VCPIndex.BidAskDiffIndex: // bidAskDiff
                        // Recurses into the two total cases above. Because hasData is already true
                        // here, those calls always return real sums.
                        return (GetValue((byte) VCPIndex.TotalBidVolumeIndex) - GetValue((byte) VCPIndex.TotalAskVolumeIndex));
                    case VCPIndex.BidAskDiffPercentIndex: // bidAskDiffPercent
                        float v2 = GetValue((byte) VCPIndex.TotalBidVolumeIndex);
                        float v3 = GetValue((byte) VCPIndex.TotalAskVolumeIndex);
                        // Guards the division. When both totals are 0, this returns 0 rather than
                        // the sentinel, so the field shows "0" instead of blank. For example, bid
                        // 300 and ask 100 give 200/400 = 0.5.
                        if ((v2 + v3) > 0)
                        {
                            return (v2 - v3)/(v2 + v3);
                        }
                        return 0;
                }

                return float.Epsilon;
            }
            return float.Epsilon;
        }
        /// <summary>
        /// Formats a field for display without colour. The same byte index selects the FieldInfo in
        /// Main.Globals.FieldList and the value in GetValue, so the two tables must share one
        /// numbering.
        /// </summary>
        public string GetString(byte Index)
        {
            FieldInfo Field = Main.Globals.FieldList[Index];

            // Code and name are returned even before any quote data has arrived.
            if (Field.ID == (byte) FieldIndex.CodeIndex) return Code; //代码
            if (Field.ID == (byte) FieldIndex.NameIndex) return Name; //名称
            if (hasData)
            {
                float TempValue = GetValue(Index);
                // The Epsilon sentinel from GetValue means the value is missing, and it falls
                // through to the empty string.
                if (TempValue != float.Epsilon)
                {
                    switch (Field.Type)
                    {
                        case FieldType.IntField:
                            break;

                        case FieldType.PriceField:
                            // Prices use the instrument's own decimal count set in Init; an
                            // invalid price shows blank.
                            return isValidPrice(TempValue) ? TempValue.ToString(Format) : "";

                        case FieldType.VolumeField:
                            // For exchanges flagged IsChinaStock, volume is divided by 100 before
                            // formatting with "F0". For example, 12345 is shown as "123". Other
                            // exchanges show the raw figure.
                            return Exchange != null && Exchange.IsChinaStock
                                ? (TempValue/100).ToString(StockItemBase.FormatArray[0])
                                : TempValue.ToString(StockItemBase.FormatArray[0]);

                        case FieldType.PercentField:
                            // "P" multiplies by 100 and adds the culture's percent sign. For
                            // example, 0.05 becomes about "5.00 %".
                            return TempValue.ToString("P");

                        case FieldType.UpdownField:
                            return isValidPrice(VCPIndex.PriceIndex) ? TempValue.ToString("F2") : "";


                        default:
                            return TempValue.ToString(StockItemBase.FormatArray[0]);
                    }
                }
            }


            return "";
        }

        /// <summary>
        /// Same formatting as GetString(byte), but it also writes a display colour into color.
        /// Cases that do not assign color leave the caller's value unchanged; the draw helpers pass
        /// ColorFore.
        /// </summary>
        public string GetString(byte Index, ref OxyColor color)
        {
            FieldInfo Field = Main.Globals.FieldList[Index];

            if (Field.ID == (byte) FieldIndex.CodeIndex) return Code; //代码
            if (Field.ID == (byte) FieldIndex.NameIndex) return Name; //名称
            if (hasData)
            {
                float TempValue = GetValue(Index);

                if (TempValue != float.Epsilon)
                {
                    switch (Field.Type)
                    {
                        case FieldType.IntField:
                            break;

                        case FieldType.PriceField:

                            // When Increase is false, the value is an absolute price, so the
                            // colour comes from its difference to the last settlement. When it is
                            // true, the value itself is the signed change and is coloured
                            // directly.
                            if (false == Field.Increase)
                            {
                                color = GetUpdownColor(TempValue - Value[(byte) VCPIndex.LastSettleIndex]);
                                return isValidPrice(TempValue) ? TempValue.ToString(Format) : "";
                            }
                            color = GetUpdownColor(TempValue);
                            return TempValue.ToString(Format);

                        case FieldType.VolumeField:
                            return Exchange != null && Exchange.IsChinaStock
                                ? (TempValue/100).ToString(StockItemBase.FormatArray[0])
                                : TempValue.ToString(StockItemBase.FormatArray[0]);


                        case FieldType.PercentField:
                            color = GetUpdownColor(TempValue);
                            return TempValue.ToString("P");

                        case FieldType.UpdownField:
                            color = GetUpdownColor(TempValue);
                            return isValidPrice(VCPIndex.PriceIndex) ? TempValue.ToString("F2") : "";

                        default:
                            return TempValue.ToString(StockItemBase.FormatArray[0]);
                    }
                }
            }

            return "";
        }



        /// <summary>
        /// Despite the name, this returns the last settlement slot, not the latest price.
        /// ConvertToColor and the Dyn* methods use it as the reference for up/down colouring.
        /// </summary>
        public float  Close
        {
            get
            {
                return Value[(byte) VCPIndex.LastSettleIndex];
            }
        }

        public string MarketString
        {
            get
            {
                if (Exchange != null)
                {
                    return Exchange.MarketString;
                }
                // Placeholder market prefix when exchange2 has no matching exchange, so CodeAll
                // still yields "@@" plus the code.
                return "@@";
            }
        }

        public string CodeAll
        {
            get
            {
                return MarketString + Code;
            }
        }

        /// <summary>
        /// exchange2 is used as a dictionary key, and the Count comparison assumes the keys run
        /// contiguously from 0. Any other value yields null.
        /// </summary>
        internal ExchangeInfo Exchange
        {
            get
            {
                if (exchange2 < Main.Globals.ExchDict.Count)
                    return Main.Globals.ExchDict[exchange2];
                else
                    return null;
            }
        }


        /// <summary>
        /// Treats T as seconds since 1970-01-01 and adds 28800 seconds (eight hours) before
        /// building the DateTime. DateTimeToTime_t subtracts the same offset, so the two convert
        /// back and forth.
        /// </summary>
        public static DateTime Time_tToDateTime(uint T)
        {
            double d = T + 28800;
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0,0,0);
            return startTime.AddSeconds(d);
        }

        public static UInt32 DateTimeToTime_t(DateTime dateTime)
        {
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);

            // Tick difference divided by 10,000,000 gives whole seconds, truncating any fraction.
            // The 28800-second shift is then removed, and the result is cast to UInt32.
            return (UInt32)((dateTime.Ticks - startTime.Ticks)/10000000 - 28800);
        }

        /// <summary>
        /// Resets the item to an empty state before new quote data is received. base.Init runs
        /// first, so the Dec it may set is in place before Format is chosen from it.
        /// </summary>
        public void Init()
        {
            base.Init();
            hasData = false;
            Format = StockItemBase.FormatArray[Dec];
            ExchangeInfo ei;
            // Uses TryGetValue rather than the Exchange property's Count check, so any key in the
            // dictionary is accepted here.
            if (Main.Globals.ExchDict.TryGetValue(exchange2,out ei))
            {
                BidAskCount = ei.BidAskCount;
                if (ei.IsChinaStock && ei.isIndex(Code))
                {
                    // An index on an IsChinaStock exchange gets no bid/ask ladder, so BidAskDraw
                    // draws no level rows.
                    BidAskCount = 0;
                }
            }
            else
            {
                // With no matching exchange, an existing count is kept and only a zero count is
                // raised to one level.
                if (BidAskCount == 0) BidAskCount = 1;
            }
            for (int i = 0; i < Value.Length; i++)
            {
                Value[i] = 0;
            }
            DetailList.Clear();
            if (listViewer != null)
            {
                listViewer.Clear();
            }
            objUpdater = null;

            // Clearing LastVol together with DetailList means the next PriceChange with a positive
            // volume starts a fresh detail list.
            LastVol = LastV = LastA = 0;
            Sended = false;
        }


        public DateTime DateTime
        {
            get
            {
                // Copies the raw 4 bytes at byte offset 180 (float slot 45) into a uint without
                // numeric conversion, so the slot is read as a packed time value, not a float.
                System.Buffer.BlockCopy(Value, 180, uintHelpder, 0, 4);

                return Time_tToDateTime(uintHelpder[0]);
            }
        }

        public UInt32 dateTime
        {
            get
            {
                System.Buffer.BlockCopy(Value, 180, uintHelpder, 0, 4);
                return uintHelpder[0];
            }
        }



        /// <summary>
        /// Draws one field in the row layout used by Draw. p first moves right by delta, and the
        /// text is right-aligned at the new x, so each column's right edge is the running sum of
        /// delta. Because p is passed by ref, the caller's next call continues from here.
        /// </summary>
        void DrawItem(IRenderContext rc, ref ScreenPoint p, byte Index)
        {
            p += new ScreenVector(delta, 0);
            if (isHeader)
            {
                FieldInfo Field = Main.Globals.FieldList[Index];
                // Header rows show the field's caption instead of a value.
                rc.DrawText(p, Field.Name, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
            }
            else if (Index == (byte) FieldIndex.NameIndex)
            {
                rc.DrawText(p, Name, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
                p += new ScreenVector(0, FontHeight);
                rc.DrawText(p, Code, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
            }
            else
            {
                // GetSwap decides whether the field is drawn reversed: a rectangle one delta wide
                // ending at p.X is filled with the field's up/down colour, and the text is drawn
                // in ColorBack.
                bool haveBackColor = GetSwap(Index);
                OxyColor FilledColor = StockItem.ColorFore;

                string strDraw = GetString(Index, ref FilledColor);
                if (haveBackColor)
                {
                    rc.FillRectangle(new OxyRect(p.X - (delta), p.Y, delta, FontHeight), FilledColor);
                    rc.DrawText(p, strDraw, ColorBack, null, 13, 500, 0, HorizontalAlignment.Right);
                }
                else
                {
                    rc.DrawText(p, GetString(Index, ref FilledColor), FilledColor, null, 13, 500, 0, HorizontalAlignment.Right);
                }
            }
        }

        /// <summary>
        /// Same rendering as DrawItem, but p is passed by value and the reversed background uses
        /// fieldWidth, so the caller positions every column itself.
        /// </summary>
        void DrawItem3(IRenderContext rc, ScreenPoint p, byte Index)
        {
            if (isHeader)
            {
                FieldInfo Field = Main.Globals.FieldList[Index];
                rc.DrawText(p, Field.Name, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
            }
            else if (Index == (byte) FieldIndex.NameIndex)
            {
                rc.DrawText(p, Name, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
                p += new ScreenVector(0, FontHeight);
                rc.DrawText(p, Code, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
            }
            else
            {
                bool haveBackColor = GetSwap(Index);
                OxyColor FilledColor = StockItem.ColorFore;

                string strDraw = GetString(Index, ref FilledColor);
                if (haveBackColor)
                {
                    rc.FillRectangle(new OxyRect(p.X - (fieldWidth), p.Y, fieldWidth, FontHeight), FilledColor);
                    rc.DrawText(p, strDraw, ColorBack, null, 13, 500, 0, HorizontalAlignment.Right);
                }
                else
                {
                    rc.DrawText(p, GetString(Index, ref FilledColor), FilledColor, null, 13, 500, 0, HorizontalAlignment.Right);
                }
            }
        }

        /// <summary>
        /// Like DrawItem3 without the header branch. It is used by the single-field Draw overload.
        /// </summary>
        void DrawItem1(IRenderContext rc, ScreenPoint p, byte Index)
        {
            if (Index == (byte) FieldIndex.NameIndex)
            {
                rc.DrawText(p, Name, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
                p += new ScreenVector(0, FontHeight);
                rc.DrawText(p, Code, ColorFore, null, 13, 500, 0, HorizontalAlignment.Right);
                return;
            }

            bool haveBackColor = GetSwap(Index);
            OxyColor FilledColor = StockItem.ColorFore;

            string strDraw = GetString(Index, ref FilledColor);
            if (haveBackColor)
            {
                rc.FillRectangle(new OxyRect(p.X - (fieldWidth), p.Y, fieldWidth, FontHeight), FilledColor);
                rc.DrawText(p, strDraw, ColorBack, null, 13, 500, 0, HorizontalAlignment.Right);
            }
            else
            {
                rc.DrawText(p, GetString(Index, ref FilledColor), FilledColor, null, 13, 500, 0, HorizontalAlignment.Right);
            }
        }


        /// <summary>
        /// Copies the current snapshot into a history bar and returns the same record. Close takes
        /// the latest price, not the settlement slot, and the time comes from the packed time
        /// field.
        /// </summary>
        internal Base.DataSet.Historic.HistoricRecord GetHistoryReocrd(
            ref Base.DataSet.Historic.HistoricRecord record)
        {
            record.Amount = Value[(byte) VCPIndex.AmountIndex];
            record.Volume = Value[(byte) VCPIndex.VolumeIndex];
            record.Open = Value[(byte) VCPIndex.OpenIndex];
            record.High = Value[(byte) VCPIndex.HighIndex];
            record.Low = Value[(byte) VCPIndex.LowIndex];
            record.Close = Value[(byte) VCPIndex.PriceIndex];
            record.Oi = Value[(byte) VCPIndex.OpenInterestIndex];
            record.dateTime = dateTime;

            return record;
        }


        /// <summary>
        /// Draws one field right-aligned at x = width, near the top of the area.
        /// </summary>
        public unsafe void Draw(IRenderContext rc, double width, double height, int DrawFlag, int FieldID)
        {
            ScreenPoint p = new ScreenPoint(width, BaseModel.FontScale);

            DrawItem1(rc, p, (byte) FieldID);
        }

        public unsafe void Draw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            // Data rows are skipped entirely while StockItemBase.CanUpdatePrice is false; header
            // rows still draw.
            if ((!isHeader) && (!StockItemBase.CanUpdatePrice)) return;
            ScreenPoint p = new ScreenPoint(BaseModel.FontScale, BaseModel.FontScale);
            p += new ScreenVector(0, nTopDelta);
            // The column width grows with the panel but never drops below 80 * zoomFactor. For
            // example, width 2000 gives max(80, 99) = 99, and width 1000 gives max(80, 49) = 80.
            delta = Math.Max(80 * zoomFactor, (int) (width/20 - 1.0));

            DrawItem(rc, ref p, (byte) FieldIndex.NameIndex);

            //────[ 绘制数据 ]──────────────────────────────────────────
            if ((isHeader) || (hasData))
            {
                DrawItem(rc, ref p, (byte) FieldIndex.PriceIndex); //4
                DrawItem(rc, ref p, (byte) FieldIndex.UpDownIndex);
                DrawItem(rc, ref p, (byte) FieldIndex.UpDownRateIndex);

                DrawItem(rc, ref p, (byte) FieldIndex.BuyPriceIndex); //5
                DrawItem(rc, ref p, (byte) FieldIndex.BuyVolumeIndex); //6
                DrawItem(rc, ref p, (byte) FieldIndex.SellPriceIndex); //11
                DrawItem(rc, ref p, (byte) FieldIndex.SellVolumeIndex); //12

                DrawItem(rc, ref p, (byte) FieldIndex.OpenIndex); //1
                DrawItem(rc, ref p, (byte) FieldIndex.HighIndex); //2
                DrawItem(rc, ref p, (byte) FieldIndex.LowIndex); //3

                DrawItem(rc, ref p, (byte) FieldIndex.LastSettleIndex); //22

                DrawItem(rc, ref p, (byte) FieldIndex.TotalOpenIndex); //19
                DrawItem(rc, ref p, (byte) FieldIndex.TotalVolumeIndex); //17
                DrawItem(rc, ref p, (byte) FieldIndex.AmountIndex); //18
                DrawItem(rc, ref p, (byte) FieldIndex.LimitUpIndex); //23
                DrawItem(rc, ref p, (byte) FieldIndex.LimitDownIndex); //24

                DrawItem(rc, ref p, (byte) FieldIndex.TotalBidVolumeIndex);
                DrawItem(rc, ref p, (byte) FieldIndex.TotalAskVolumeIndex);
            }
        }

        /// <summary>
        /// Draws the fixed left part of a quote row: name and code in a 72*FontScale column, then
        /// price with the change below it, right-aligned at x = width.
        /// </summary>
        public unsafe void DrawLeft(IRenderContext rc, double width, double height, int DrawFlag)
        {
            delta = 72*BaseModel.FontScale;
            fieldWidth = delta;
            ScreenPoint p = new ScreenPoint(BaseModel.FontScale, BaseModel.FontScale);
            p += new ScreenVector(0, nTopDelta);
            if (!isHeader)
            {
                rc.DrawText(p, Name, ColorFore, null, 13, 500, 0);
                p += new ScreenVector(0, FontHeight);
                rc.DrawText(p, Code, ColorFore, null, 13, 500, 0);
                // Returns to the first text row after drawing the code beneath the name.
                p -= new ScreenVector(0, FontHeight);
                p += new ScreenVector(delta, 0);
            }
            else
            {
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.NameIndex);
            }
            // The remaining columns are narrower than the name column.
            delta = 60*BaseModel.FontScale;
            fieldWidth = delta;

            p = new ScreenPoint(width, p.Y);
            if ((isHeader) || (hasData))
            {
                DrawItem3(rc, p, (byte) FieldIndex.PriceIndex);
                p += new ScreenVector(0, FontHeight);

                if (!isHeader)
                    DrawItem3(rc, p, (byte) FieldIndex.UpDownIndex);
            }
        }

        /// <summary>
        /// Draws the scrolling right part of a quote row as columns spaced by delta. Some cells
        /// stack a second value one FontHeight lower and then move back up, so p.Y is back on the
        /// first row before each step right.
        /// </summary>
        public unsafe void DrawRight(IRenderContext rc, double width, double height, int DrawFlag)
        {
            ScreenPoint p = new ScreenPoint(BaseModel.FontScale, BaseModel.FontScale);
            p += new ScreenVector(0, nTopDelta);
            delta = 60*BaseModel.FontScale;
            fieldWidth = delta;
            if ((isHeader) || (hasData))
            {
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.UpDownRateIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.BuyPriceIndex);
                if (!isHeader)
                {
                    p += new ScreenVector(0, FontHeight);
                    // A bid volume of zero leaves the cell under the bid price empty instead of
                    // showing "0".
                    if (Value[(byte) FieldIndex.BuyVolumeIndex] > 0)
                    {
                        DrawItem3(rc, p, (byte) FieldIndex.BuyVolumeIndex);
                    }
                    p -= new ScreenVector(0, FontHeight);
                }
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.SellPriceIndex);
                if (!isHeader)
                {
                    p += new ScreenVector(0, FontHeight);
                    if (Value[(byte) FieldIndex.SellVolumeIndex] > 0)
                    {
                        DrawItem3(rc, p, (byte) FieldIndex.SellVolumeIndex);
                    }
                    p -= new ScreenVector(0, FontHeight);
                }
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.OpenIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.HighIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.LowIndex);

                // The volume/amount column is 1.5 columns wide, because volume and amount can be
                // long numbers. It is reset to delta right after.
                fieldWidth = delta*1.5;

                p += new ScreenVector(fieldWidth, 0);
                DrawItem3(rc, p, (byte) FieldIndex.TotalVolumeIndex);
                p += new ScreenVector(0, FontHeight);
                DrawItem3(rc, p, (byte) FieldIndex.AmountIndex);

                fieldWidth = delta;

                p += new ScreenVector(delta, 0);
                // Undoes the row drop made for the amount, so the following columns start on the
                // first row again.
                p -= new ScreenVector(0, FontHeight);
                DrawItem3(rc, p, (byte) FieldIndex.LastSettleIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.TotalOpenIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) VCPIndex.QuakeIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.LimitUpIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.LimitDownIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.TotalBidVolumeIndex);
                p += new ScreenVector(delta, 0);
                DrawItem3(rc, p, (byte) FieldIndex.TotalAskVolumeIndex);
            }
        }

        /// <summary>
        /// Colours a price by its difference from Close, the last settlement.
        /// </summary>
        public OxyColor ConvertToColor(double value)
        {
            return GetUpdownColor(value - Close);
        }


        /// <summary>
        /// Draws a ladder price right-aligned at p. Zero and near-zero entries (magnitude up to
        /// float.Epsilon) are left blank.
        /// </summary>
        void BidAskDrawItem(IRenderContext rc, ref ScreenPoint p, byte Field)
        {
            double v = Value[Field];
            if ((v > float.Epsilon) || (v < -(float.Epsilon)))
            {
                rc.DrawText(p, v.ToString(Format), ConvertToColor(v), null, 13, 500, 0, HorizontalAlignment.Right);
            }
        }

        /// <summary>
        /// Volumes are drawn only when positive. For IsChinaStock they are divided by 100 and
        /// printed without a format string, so 12345 shows as 123.45.
        /// </summary>
        void BidAskDrawItemVol(IRenderContext rc, ref ScreenPoint p, byte Field, bool isChinaStock)
        {
            float v = isChinaStock ? Value[Field]/100 : Value[Field];
            if (v > 0)
            {
                rc.DrawText(p, v.ToString(), OxyTheme.ForeColor, null, 13, 500, 0, HorizontalAlignment.Right);
            }
        }

        /// <summary>
        /// Draws the bid/ask ladder. Ask rows stack upward and bid rows stack downward from a
        /// divider line. With BidAskCount 5, ask 1 sits at y = 2 + 4*rowHeight and ask 5 at y = 2.
        /// Bid 1 sits at 2 + 5*rowHeight and bid 5 at 2 + 9*rowHeight, so the best ask and the best
        /// bid meet at the line.
        /// </summary>
        public unsafe void BidAskDraw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            double rowHeight = FontHeight;
            ScreenPoint[] p = new[] {new ScreenPoint(2, 2 + (BidAskCount - 1)*rowHeight), new ScreenPoint(2, 2 + BidAskCount*rowHeight)};
            double leftDelta = rowHeight/2;
            double deltaY = rowHeight/8;

            // The divider is drawn one eighth of a row above the first bid row.
            rc.DrawLine(0, p[1].Y - deltaY, width, p[1].Y - deltaY, new OxyPen(OxyColors.Gray), true);

            bool isChinaStock = Exchange != null && Exchange.IsChinaStock;
            for (int i = 0; i < BidAskCount; i++)
            {
                string ii = (i + 1).ToString();
                rc.DrawText(p[0], askString + ii, OxyTheme.ForeColor, null, 13, 500, 0);
                rc.DrawText(p[1], bidString + ii, OxyTheme.ForeColor, null, 13, 500, 0);

                // Moves the price text to roughly the middle of the width, right-aligned there.
                p[0] = new ScreenPoint(p[0].X + (leftDelta + width/2), p[0].Y);
                p[1] = new ScreenPoint(p[1].X + p[0].X, p[1].Y);

                BidAskDrawItem(rc, ref p[0], Ask[i]);
                BidAskDrawItem(rc, ref p[1], Bid[i]);

                // Volumes are right-aligned against the full width.
                p[0] = new ScreenPoint(width, p[0].Y);
                p[1] = new ScreenPoint(width, p[1].Y);
                BidAskDrawItemVol(rc, ref p[0], AskVol[i], isChinaStock);
                BidAskDrawItemVol(rc, ref p[1], BidVol[i], isChinaStock);


                p[0] = new ScreenPoint(2, p[0].Y);
                p[1] = new ScreenPoint(2, p[1].Y);
                // Ask moves up one row and bid moves down one row per level, so both sides spread
                // away from the divider.
                p[0] -= new ScreenVector(0, rowHeight);
                p[1] += new ScreenVector(0, rowHeight);
            }

            //下边界线
            rc.DrawLine(0, p[1].Y - 3*BaseModel.FontScale, width, p[1].Y - 3*BaseModel.FontScale,
                new OxyPen(OxyColors.Gray), true);
        }


        /// <summary>
        /// Draws a time-and-sales list that fits the height: the number of rows is floor(height /
        /// FontHeight) minus one header row, showing the newest entries.
        /// </summary>
        public unsafe void DetailDraw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            int nCount = (int) ((height)/FontHeight) - 1;
            if (nCount > 0 && DetailList.Count > 0)
            {
                // n is the first entry shown. For example, 30 entries and 20 rows start at index
                // 10.
                int n = Math.Max(0, DetailList.Count - nCount);
                ScreenPoint p = new ScreenPoint(0, 0);
                double delta = Math.Max(54*BaseModel.FontScale, width/3); //54 the time strings

                float lastVol = 0;
                if (n > 0)
                {
                    // The entries hold cumulative volume. Seeding lastVol with the entry just
                    // before the first visible row makes the first row show a per-trade amount.
                    // When every entry fits (n is 0), the first row shows its full cumulative
                    // volume.
                    lastVol = DetailList[n - 1].Volume;
                }

                rc.DrawText(p, timeString, OxyTheme.ForeColor, null, 13, 500, 0);
                p += new ScreenVector(delta, 0);

                rc.DrawText(p, priceString, OxyTheme.ForeColor, null, 13, 500, 0);
                p += new ScreenVector(delta, 0);

                rc.DrawText(p, volString, OxyTheme.ForeColor, null, 13, 500, 0);
                p = new ScreenPoint(0, p.Y);
                p += new ScreenVector(0, FontHeight);

                bool isChinaStock = Exchange != null && Exchange.IsChinaStock;
                for (int i = n; i < DetailList.Count; i++)
                {
                    TradeDetail detail = DetailList[i];
                    rc.DrawText(p, detail.Time, OxyTheme.ForeColor, null, 13, 500, 0);
                    p += new ScreenVector(delta, 0);

                    rc.DrawText(p, detail.Price.ToString(Format), GetUpdownColor(detail.upDown), null, 13, 500, 0);
                    p += new ScreenVector(delta, 0);

                    // Volumes are shown as differences between consecutive entries, divided by 100
                    // for IsChinaStock. For example, 1000 then 1500 shows 500, or 5 after the
                    // division.
                    rc.DrawText(p, (isChinaStock ? (detail.Volume - lastVol)/100 : (detail.Volume - lastVol)).ToString(),
                        OxyTheme.ForeColor, null, 13, 500, 0);
                    lastVol = detail.Volume;

                    p = new ScreenPoint(0, p.Y);
                    p += new ScreenVector(0, FontHeight);
                } //for
            } //if
        } //draw

        void AddDetail(TradeDetail detail)
        {
            DetailList.Add(detail);
        }


        /// <summary>
        /// Records the current price, time and cumulative volume as one trade detail. upDown is the
        /// sign of the comparison against the last settlement: -1, 0 or 1.
        /// </summary>
        unsafe void BuildDetail()
        {
            TradeDetail detail = new TradeDetail();

            detail.Price = Value[(byte) VCPIndex.PriceIndex];
            detail.Time = DateTime.ToString("HH:mm:ss");
            LastVol = detail.Volume = Value[(byte) VCPIndex.VolumeIndex];
            detail.upDown = (sbyte) detail.Price.CompareTo(Value[(byte) VCPIndex.LastSettleIndex]);
            AddDetail(detail);
        }

        /// <summary>
        /// Processes a newly filled Value snapshot. A new detail is added only when cumulative
        /// volume rose. A drop in volume is treated as a restart, which clears the list and resets
        /// LastVol to 0, and the restarted volume then becomes the first detail of the new list.
        /// </summary>
        public unsafe void PriceChange()
        {
            if (Value[(byte) VCPIndex.VolumeIndex] < LastVol)
            {
                LastVol = 0;
                DetailList.Clear();
            }

            if (Value[(byte) VCPIndex.VolumeIndex] > LastVol)
            {
                BuildDetail(); //相比不变化时，有新收盘分时
            }

            // CloseChange is true only for the first snapshot after a period without data. It uses
            // hasData from before the update, so this must run before hasData is recomputed below.
            if (!hasData)
            {
                CloseChange = true;
            }
            else
            {
                CloseChange = false;
            }

            needUpdate = true;
            // Any usable last, best bid or best ask price counts as data, so an item can have data
            // before its first trade.
            hasData = (isValidPrice(Value[(byte) VCPIndex.PriceIndex]) || isValidPrice(Value[(byte) VCPIndex.Bid1Index]) || isValidPrice(Value[(byte) VCPIndex.Ask1Index]));
        }


        /// <summary>
        /// Draws a field in free layout: an optional "Title:" in the theme colour, then the value
        /// 22*FontScale to the right. The value is coloured by GetString.
        /// </summary>
        void DynDrawItem(IRenderContext rc, ScreenPoint p, byte Index, int FontSize = 13,
            HorizontalAlignment align = HorizontalAlignment.Left, string Title = "")
        {
            bool haveBackColor = GetSwap(Index);
            OxyColor FilledColor = StockItem.ColorFore;

            string strDraw = GetString(Index, ref FilledColor);
            if (Title.Length > 0)
            {
                Title += ":";
                rc.DrawText(p, Title, OxyTheme.ForeColor, null, FontSize, 500, 0, align);
                p += new ScreenVector(BaseModel.FontScale*22, 0);
            }
            rc.DrawText(p, strDraw, FilledColor, null, FontSize, 500, 0, align);
        }

        /// <summary>
        /// Draws preformatted text coloured by ConvertToColor(Value[4]), its difference to Close.
        /// </summary>
        void DynDrawItem(IRenderContext rc, ScreenPoint p, string text, int FontSize = 13, HorizontalAlignment align = HorizontalAlignment.Left)
        {
            bool haveBackColor = GetSwap((byte) 16);
            OxyColor FilledColor = ConvertToColor(Value[4]);

            rc.DrawText(p, text, FilledColor, null, FontSize, 500, 0, align);
        }

        /// <summary>
        /// Draws the summary panel. When the settlement and the latest price are both valid, it
        /// shows a large price and the change, centred in the left 31 percent. Open, high and low
        /// go on one row, and volume and amount on a second row. For example, width 1000 centres
        /// the price at 155 and places open, high and low at x = 310, 540 and 770.
        /// </summary>
        public void DynDraw(IRenderContext rc, double width, double height, int DrawFlag)
        {
            if ((!StockItemBase.CanUpdate) || (!StockItemBase.CanUpdatePrice)) return;

            double Dat = 0.31*width;
            ScreenPoint p = new ScreenPoint(Dat/2, 2*BaseModel.FontScale);

            double Closed = Close;
            if (isValidPrice(Closed))
            {
              byte index1=(byte)FieldIndex.PriceIndex;
              OxyColor FilledColor1 = OxyTheme.ForeColor;

              if (isValidPrice(VCPIndex.PriceIndex))
              {
                string strDraw = GetString(index1);
                DynDrawItem(rc, p, index1, FontSize+5, HorizontalAlignment.Center);

                string UpDown = GetString((byte) FieldIndex.UpDownIndex)+" "+ GetString((byte) FieldIndex.UpDownRateIndex);
                p += new ScreenVector(0, 30*BaseModel.FontScale);
                DynDrawItem(rc, p, UpDown, FontSize, HorizontalAlignment.Center);
              }
                
            }
            
            // Columns of the statistics grid are spaced at 23 percent of the width.
            delta = width*0.23;

            p = new ScreenPoint(Dat, p.Y);
            double p1 = 8 * BaseModel.FontScale;
            double p2 = 30*BaseModel.FontScale;
            p = new ScreenPoint(p.X, p1);
            DynDrawItem(rc, p, (byte) FieldIndex.OpenIndex, FontSize, HorizontalAlignment.Left, openString);

            p += new ScreenVector(delta, 0);
            DynDrawItem(rc, p, (byte) FieldIndex.HighIndex, FontSize, HorizontalAlignment.Left, highString);

            p += new ScreenVector(delta, 0);
            DynDrawItem(rc, p, (byte) FieldIndex.LowIndex, FontSize, HorizontalAlignment.Left, lowString);

            p = new ScreenPoint(Dat, p.Y);
            p = new ScreenPoint(p.X, p2);
            DynDrawItem(rc, p, (byte) FieldIndex.TotalVolumeIndex, FontSize, HorizontalAlignment.Left, volumnString);

            // Amount is placed 1.3 columns from volume, so it has room after the wider volume
            // text.
            p += new ScreenVector(delta*1.3, 0);
            DynDrawItem(rc, p, (byte) FieldIndex.AmountIndex, FontSize, HorizontalAlignment.Left, amountString);
        }


        /// <summary>
        /// Draws "Title:" and then the value on one line. p is advanced by each measured text
        /// width, so consecutive calls flow left to right without fixed columns. Reversed fields
        /// get a background exactly as wide as their text.
        /// </summary>
        void DynDrawItemPad(IRenderContext rc, ref ScreenPoint p,byte Index, int FontSize=13,string Title="")
        {
            bool haveBackColor = GetSwap(Index);
            OxyColor FilledColor = StockItem.ColorFore;

            if (Title.Length > 0)
            {
                Title += ":";
                rc.DrawText(p, Title, OxyTheme.ForeColor, null, FontSize, 500, 0);
                p += new ScreenVector(rc.MeasureText(Title, null, FontSize).Width, 0);
            }
            string strDraw = GetString(Index, ref FilledColor);
            double w = rc.MeasureText(strDraw, null, FontSize).Width;
            if (haveBackColor)
            {
                rc.FillRectangle(new OxyRect(p.X, p.Y, w, FontHeight), FilledColor);
                rc.DrawText(p, strDraw, ColorBack, null, FontSize, 500, 0);
            }
            else
            {
                rc.DrawText(p, strDraw, FilledColor, null, FontSize, 500, 0);
            }
            p += new ScreenVector(w, 0);
        }

        void DynDrawItemPad(IRenderContext rc, ref ScreenPoint p, string text, int FontSize = 13)
        {
            bool haveBackColor = GetSwap((byte) 16);
            // Uses the up colour only when the price is strictly above the CloseIndex slot. An
            // equal price gets the down colour.
            OxyColor FilledColor = Value[(byte)FieldIndex.PriceIndex] > Value[(byte)VCPIndex.CloseIndex] ? 
                OxyTheme.UpColor : OxyTheme.DownColor ;
            double w = rc.MeasureText(text, null, FontSize).Width;
            if (haveBackColor)
            {
                rc.FillRectangle(new OxyRect(p.X, p.Y, w, FontHeight), FilledColor);
                rc.DrawText(p, text, ColorBack, null, FontSize, 500, 0);
            }
            else
            {
                rc.DrawText(p, text, FilledColor, null, FontSize, 500, 0);
            }
            p += new ScreenVector(w, 0);
        }
        /// <summary>
        /// Draws all quote figures on one line, with a 10*FontScale gap after each item. Nothing is
        /// drawn while updates are disabled or the settlement price is invalid.
        /// </summary>
        public void DynDrawPad(IRenderContext rc, double width, double height, int DrawFlag)
        {
            if ((!StockItemBase.CanUpdate) || (!StockItemBase.CanUpdatePrice)) return;
            double Closed = Close;
            if (!isValidPrice(Closed)) return;
            var p = new ScreenPoint(2*BaseModel.FontScale, 2*BaseModel.FontScale);
            float Latest = Value[(byte) FieldIndex.PriceIndex];
            double UpDown = Latest - Closed;
            // Combines price, change and change rate into one string, so they share a single
            // colour in DynDrawItemPad.
            string strPriceUpDown = GetString((byte) FieldIndex.PriceIndex) + " " +
                                    GetString((byte) FieldIndex.UpDownIndex) + " " +
                                    GetString((byte) FieldIndex.UpDownRateIndex);

            double deltaPad = BaseModel.FontScale*10;
            DynDrawItemPad(rc, ref p, strPriceUpDown,FontSize);
            p += new ScreenVector(deltaPad, 0);
            DynDrawItemPad(rc, ref p, (byte) FieldIndex.BuyPriceIndex, FontSize, bidString);
            p += new ScreenVector(deltaPad, 0);
            DynDrawItemPad(rc, ref p, (byte) FieldIndex.SellPriceIndex, FontSize, askString);
            p += new ScreenVector(deltaPad, 0);
            DynDrawItemPad(rc, ref p, (byte) FieldIndex.OpenIndex, FontSize, openString);
            p += new ScreenVector(deltaPad, 0);
            DynDrawItemPad(rc, ref p, (byte) FieldIndex.HighIndex, FontSize, highString);
            p += new ScreenVector(deltaPad, 0);
            DynDrawItemPad(rc, ref p, (byte) FieldIndex.LowIndex, FontSize, lowString);
            p += new ScreenVector(deltaPad, 0);
            DynDrawItemPad(rc, ref p, (byte) FieldIndex.TotalVolumeIndex, FontSize, volumnString);
            p += new ScreenVector(deltaPad, 0);
            DynDrawItemPad(rc, ref p, (byte) FieldIndex.AmountIndex, FontSize, amountString);
            p += new ScreenVector(deltaPad, 0);
        }

        /// <summary>
        /// True for any value above float.Epsilon or below -1e-45, so zero and float.Epsilon, the
        /// GetValue sentinel, are both rejected as prices.
        /// </summary>
        internal bool isValidPrice(VCPIndex Index)
        {
            var v = Value[(byte) Index];
            return (v > float.Epsilon || v < -(1e-45));
        }

    }
}
