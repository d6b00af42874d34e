using System;

namespace ZalmeLin.Chart.Pages.Models
{
    /// <summary>
    /// String ids.
    /// </summary>
    public enum ZalmeLinStringId
    {
        /// <summary>
        /// The stock field close.
        /// </summary>
        StockFieldClose = 0,
        /// <summary>
        /// The stock field open.
        /// </summary>
        StockFieldOpen = 1,
        /// <summary>
        /// The stock field high.
        /// </summary>
        StockFieldHigh = 2,
        /// <summary>
        /// The stock field low.
        /// </summary>
        StockFieldLow = 3,
        /// <summary>
        /// The stock field price.
        /// </summary>
        StockFieldPrice = 4,
        /// <summary>
        /// The stock field bid1.
        /// </summary>
        StockFieldBid1 = 5,
        /// <summary>
        /// The stock field bid volume1.
        /// </summary>
        StockFieldBidVolume1 = 6,
        /// <summary>
        /// The stock field bid2.
        /// </summary>
        StockFieldBid2 = 7,
        /// <summary>
        /// The stock field bid volume2.
        /// </summary>
        StockFieldBidVolume2 = 8,
        /// <summary>
        /// The stock field bid3.
        /// </summary>
        StockFieldBid3 = 9,
        /// <summary>
        /// The stock field bid volume3.
        /// </summary>
        StockFieldBidVolume3 = 10,
        /// <summary>
        /// The stock field ask1.
        /// </summary>
        StockFieldAsk1 = 11,
        /// <summary>
        /// The stock field ask volume1.
        /// </summary>
        StockFieldAskVolume1 = 12,
        /// <summary>
        /// The stock field ask2.
        /// </summary>
        StockFieldAsk2 = 13,
        /// <summary>
        /// The stock field ask volume2.
        /// </summary>
        StockFieldAskVolume2 = 14,
        /// <summary>
        /// The stock field ask3.
        /// </summary>
        StockFieldAsk3 = 15,
        /// <summary>
        /// The stock field ask volume3.
        /// </summary>
        StockFieldAskVolume3 = 16,
        /// <summary>
        /// The stock field volume.
        /// </summary>
        StockFieldVolume = 17,
        /// <summary>
        /// The stock field amount.
        /// </summary>
        StockFieldAmount = 18,
        /// <summary>
        /// The stock field open interest.
        /// </summary>
        StockFieldOpenInterest = 19,
        /// <summary>
        /// The stock field settle.
        /// </summary>
        StockFieldSettle = 20,
        /// <summary>
        /// The stock field open interest up down.
        /// </summary>
        StockFieldOpenInterestUpDown = 21,
        /// <summary>
        /// The stock field last settle.
        /// </summary>
        StockFieldLastSettle = 22,
        /// <summary>
        /// The stock field current volume.
        /// </summary>
        StockFieldCurrentVolume = 23,
        /// <summary>
        /// The stock field current amount.
        /// </summary>
        StockFieldCurrentAmount = 24,
        /// <summary>
        /// The stock field day n close.
        /// </summary>
        StockFieldDay_N_Close = 25,
        /// <summary>
        /// The stock field bid4.
        /// </summary>
        StockFieldBid4 = 26,
        /// <summary>
        /// The stock field bid volume4.
        /// </summary>
        StockFieldBidVolume4 = 27,
        /// <summary>
        /// The stock field ask4.
        /// </summary>
        StockFieldAsk4 = 28,
        /// <summary>
        /// The stock field ask volume4.
        /// </summary>
        StockFieldAskVolume4 = 29,
        /// <summary>
        /// The stock field bid5.
        /// </summary>
        StockFieldBid5 = 30,
        /// <summary>
        /// The stock field bid volume5.
        /// </summary>
        StockFieldBidVolume5 = 31,
        /// <summary>
        /// The stock field ask5.
        /// </summary>
        StockFieldAsk5 = 32,
        /// <summary>
        /// The stock field ask volume5.
        /// </summary>
        StockFieldAskVolume5 = 33,
        /// <summary>
        /// The stock field bid6.
        /// </summary>
        StockFieldBid6 = 34,
        /// <summary>
        /// The stock field bid volume6.
        /// </summary>
        StockFieldBidVolume6 = 35,
        /// <summary>
        /// The stock field ask6.
        /// </summary>
        StockFieldAsk6 = 36,
        /// <summary>
        /// The stock field ask volume6.
        /// </summary>
        StockFieldAskVolume6 = 37,
        /// <summary>
        /// The stock field volume5 day.
        /// </summary>
        StockFieldVolume5Day = 38,
        /// <summary>
        /// The stock field up down rate5.
        /// </summary>
        StockFieldUpDownRate5 = 39,
        /// <summary>
        /// The stock field total asked volume.
        /// </summary>
        StockFieldTotalAskedVolume = 40,
        /// <summary>
        /// The stock field total bided volume.
        /// </summary>
        StockFieldTotalBidedVolume = 41,
        /// <summary>
        /// The stock field total asked money.
        /// </summary>
        StockFieldTotalAskedMoney = 42,
        /// <summary>
        /// The stock field total bided money.
        /// </summary>
        StockFieldTotalBidedMoney = 43,
        /// <summary>
        /// The stock field last open interest.
        /// </summary>
        StockFieldLastOpenInterest = 44,
        /// <summary>
        /// The stock field trade time.
        /// </summary>
        StockFieldTradeTime = 45,
        /// <summary>
        /// The stock field day n2 close.
        /// </summary>
        StockFieldDay_N2_Close = 46,
        /// <summary>
        /// The stock field day n volume.
        /// </summary>
        StockFieldDay_N_Volume = 47,
        /// <summary>
        /// The stock field bid7.
        /// </summary>
        StockFieldBid7 = 48,
        /// <summary>
        /// The stock field bid volume7.
        /// </summary>
        StockFieldBidVolume7 = 49,
        /// <summary>
        /// The stock field bid8.
        /// </summary>
        StockFieldBid8 = 50,
        /// <summary>
        /// The stock field bid volume8.
        /// </summary>
        StockFieldBidVolume8 = 51,
        /// <summary>
        /// The stock field bid9.
        /// </summary>
        StockFieldBid9 = 52,
        /// <summary>
        /// The stock field bid volume9.
        /// </summary>
        StockFieldBidVolume9 = 53,
        /// <summary>
        /// The stock field bid10.
        /// </summary>
        StockFieldBid10 = 54,
        /// <summary>
        /// The stock field bid volume10.
        /// </summary>
        StockFieldBidVolume10 = 55,
        /// <summary>
        /// The stock field ask7.
        /// </summary>
        StockFieldAsk7 = 56,
        /// <summary>
        /// The stock field ask volume7.
        /// </summary>
        StockFieldAskVolume7 = 57,
        /// <summary>
        /// The stock field ask8.
        /// </summary>
        StockFieldAsk8 = 58,
        /// <summary>
        /// The stock field ask volume8.
        /// </summary>
        StockFieldAskVolume8 = 59,
        /// <summary>
        /// The stock field ask9.
        /// </summary>
        StockFieldAsk9 = 60,
        /// <summary>
        /// The stock field ask volume9.
        /// </summary>
        StockFieldAskVolume9 = 61,
        /// <summary>
        /// The stock field ask10.
        /// </summary>
        StockFieldAsk10 = 62,
        /// <summary>
        /// The stock field ask volume10.
        /// </summary>
        StockFieldAskVolume10 = 63,
        /// <summary>
        /// The stock field last value.
        /// </summary>
        StockFieldLastValue = 64,
        /// <summary>
        /// The stock field ah.
        /// </summary>
        StockFieldAH = 128,
        /// <summary>
        /// The stock field nh.
        /// </summary>
        StockFieldNH = 129,
        /// <summary>
        /// The stock field cdp.
        /// </summary>
        StockFieldCDP = 130,
        /// <summary>
        /// The stock field nl.
        /// </summary>
        StockFieldNL = 131,
        /// <summary>
        /// The stock field al.
        /// </summary>
        StockFieldAL = 132,
        /// <summary>
        /// The stock field quake.
        /// </summary>
        StockFieldQuake = 133,
        /// <summary>
        /// The stock field up down.
        /// </summary>
        StockFieldUpDown = 134,
        /// <summary>
        /// The stock field up down rate.
        /// </summary>
        StockFieldUpDownRate = 135,
        /// <summary>
        /// The stock field up down2.
        /// </summary>
        StockFieldUpDown2 = 136,
        /// <summary>
        /// The stock field avage buy price.
        /// </summary>
        StockFieldAvageBuyPrice = 137,
        /// <summary>
        /// The stock field avage sell price.
        /// </summary>
        StockFieldAvageSellPrice = 138,
        /// <summary>
        /// The stock field mid price.
        /// </summary>
        StockFieldMidPrice = 139,
        /// <summary>
        /// Values 0 through 180 carry the same numbers as the matching members of VCPIndex, so a
        /// field id can be cast between the two enums. Renumbering a member here without changing
        /// its VCPIndex counterpart breaks that pairing.
        /// </summary>
        StockFieldAvagePrice = 140,
        StockFieldStrength = 141,
        StockFieldBidAskDiff = 142,
        StockFieldBidAskDiffPercent = 143,
        StockFieldLongShortBalance = 144,
        StockFieldShortReverse = 145,
        StockFieldShortStop = 146,
        /// <summary>
        /// Named as it stands. Its number, 147, equals VCPIndex.KaiCangIndex.
        /// </summary>
        StockFieldKaiCang = 147,
        StockFieldPingCangVolume = 148,
        StockFieldOpenInterestChange = 149,
        StockFieldChangeRate = 150,
        /// <summary>
        /// The field ids 151 and 152 follow the same naming pattern as FieldENameIndex and
        /// FieldCNameIndex in VCPIndex, with the same numbers.
        /// </summary>
        StockFieldFieldEName = 151,
        StockFieldFieldCName = 152,
        StockFieldVolumeRate = 153,
        StockFieldTotalBidVolume = 154,
        StockFieldTotalAskVolume = 155,
        StockFieldTotalBidMoney = 156,
        StockFieldTotalAskMoney = 157,
        StockFieldUpDownRate2 = 158,
        StockFieldDirection = 159,
        StockFieldTotalVolume = 160,
        StockFieldFirstVolumeRate = 161,
        StockFieldFirstUpdownRateDiff = 162,
        StockFieldDay_N_Updown = 163,
        StockFieldDay_N_UpdownRate = 164,
        /// <summary>
        /// The stock field id takes 165, the same number as VCPIndex.IDIndex.
        /// </summary>
        StockFieldID = 165,
        StockFieldBidAskDiffPercent1 = 166,
        StockFieldBidAskDiffPercent2 = 167,
        StockFieldBidAskDiffPercent3 = 168,
        StockFieldDay_N2_Updown = 169,
        StockFieldDay_N2_UpdownRate = 170,
        StockFieldWinner = 171,
        StockFieldOpenUpdownRate = 172,
        StockFieldDayNDownRate = 173,
        StockFieldLowUpdownRate = 174,
        StockFieldCyq90 = 175,
        StockFieldRoe = 176,
        StockFieldMarketValue = 177,
        StockFieldDayNUpRate = 178,
        StockFieldWinner5 = 179,
        /// <summary>
        /// The stock field last calc, 180, is the highest field id in the block that starts at 128.
        /// New calculated fields placed after it must keep clear of 200 and 255, which are already
        /// taken.
        /// </summary>
        StockFieldLastCalc = 180,
        /// <summary>
        /// The stock field dealer sits alone at 200, leaving the values 181 to 199 unused. It
        /// matches VCPIndex.DealerIndex.
        /// </summary>
        StockFieldDealer = 200,
        /// <summary>
        /// The value 255 marks a bad field and matches VCPIndex.BadIndex. It is the largest value a
        /// byte can hold, and every field id here fits in a byte.
        /// </summary>
        StockFieldBad = 255,
        /// <summary>
        /// From 256 on, the members are keys for interface texts rather than stock fields. Starting
        /// at 256 keeps every text key outside the byte range used by the field ids, so a value of
        /// 256 or more can never be mistaken for a field. These keys continue one by one without
        /// gaps.
        /// </summary>
        OpenString = 256,
        HighString = 257,
        LowString = 258,
        CloseString = 259,
        VolumeString = 260,
        AmountString = 261,
        OI = 262,
        BidString = 263,
        AskString = 264,
        TimeString = 265,
        PriceString = 266,
        VolString = 267,
        /// <summary>
        /// These text keys cover the chart period names, from tick to year, in ascending order.
        /// </summary>
        TickString = 268,
        MinString = 269,
        MinutesString = 270,
        Minutes1 = 271,
        DayString = 272,
        Day1 = 273,
        WeekString = 274,
        MonthString = 275,
        YearString = 276,
        /// <summary>
        /// These are the titles for the period, indicator, symbol and market pickers.
        /// </summary>
        PeriodTitle = 277,
        IndicatorTitle = 278,
        SymbolTitle = 279,
        MarketTitle = 280,
        Login = 281,
        AutoLogin = 282,
        Title = 283,
        OK = 284,
        Cancel = 285,
        Message = 286,
        /// <summary>
        /// The messages for network and socket trouble are 287, 288 and 325. They are not next to
        /// each other, so code should not treat them as one range.
        /// </summary>
        NetworkError = 287,
        NetworkDisconnected = 288,
        QuoteOptionalAdd = 289,
        QuoteOptionalRemove = 290,
        CommandList = 291,
        ChartCommandList = 292,
        Indicator = 293,
        Period = 294,
        Setup = 295,
        SetupTitle = 296,
        Symbol = 297,
        Market = 298,
        Favorites = 299,
        ClearFavorites = 300,
        Detail = 301,
        BidAsk = 302,
        SavePassword = 303,
        News = 304,
        HomePage = 305,
        Quote = 306,
        Chart = 307,
        MoveUp = 308,
        MoveDown = 309,
        /// <summary>
        /// The message shown when the user name or password is empty.
        /// </summary>
        UserPassEmpty = 310,
        LoginMessage = 311,
        PublicNotice = 312,
        UserName = 313,
        Password = 314,
        /// <summary>
        /// The keys from 315 to 322 label the system information entries: version, addresses, port,
        /// counts and protocol version.
        /// </summary>
        SystemInfo = 315,
        Version = 316,
        IP = 317,
        IPReal = 318,
        Port = 319,
        BlockCount = 320,
        StockCount = 321,
        ProtoVer = 322,
        AppUpdated = 323,
        Update = 324,
        SocketDataError = 325,
        ScreenOn = 326,
        NoPublicNotice = 327,
        /// <summary>
        /// New keys go after 328 so that existing numbers keep their meaning.
        /// </summary>
        SymbolChart = 328,
        /// <summary>
        /// The texts of the chart's buttons.
        /// </summary>
        IndicatorButtonString = 329,
        SetupButtonString = 330,
        PeriodButtonString = 331,
        MarketButtonString = 332,
        SymbolButtonString = 333,
	}
}
