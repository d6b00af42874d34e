namespace ZalmeLin.Chart.Pages.Models
{
    /// <summary>
    /// VCP index.
    /// </summary>
    public enum VCPIndex
    {
        /// <summary>
        /// The index of the close indicator.
        /// </summary>
        CloseIndex = 0,
        /// <summary>
        /// The index of the open indicator.
        /// </summary>
        OpenIndex = 1, 
        /// <summary>
        /// The index of the high indicator.
        /// </summary>
        HighIndex = 2,
        /// <summary>
        /// The index of the low indicator.
        /// </summary>
        LowIndex = 3,
        /// <summary>
        /// The index of the price indicator.
        /// </summary>
        PriceIndex = 4,
        /// <summary>
        /// The index of the bid1 indicator.
        /// </summary>
        Bid1Index = 5,
        /// <summary>
        /// The index of the bid volume1 indicator.
        /// </summary>
        BidVolume1Index = 6,
        /// <summary>
        /// The index of the bid2 indicator.
        /// </summary>
        Bid2Index = 7,
        /// <summary>
        /// The index of the bid volume2 indicator.
        /// </summary>
        BidVolume2Index = 8,
        /// <summary>
        /// The index of the bid3 indicator.
        /// </summary>
        Bid3Index = 9,
        /// <summary>
        /// The index of the bid volume3 indicator.
        /// </summary>
        BidVolume3Index = 10,
        /// <summary>
        /// The index of the ask1 indicator.
        /// </summary>
        Ask1Index = 11,
        /// <summary>
        /// The index of the ask volume1 indicator.
        /// </summary>
        AskVolume1Index = 12,
        /// <summary>
        /// The index of the ask2 indicator.
        /// </summary>
        Ask2Index = 13,
        /// <summary>
        /// The index of the ask volume2 indicator.
        /// </summary>
        AskVolume2Index = 14,
        /// <summary>
        /// The index of the ask3 indicator.
        /// </summary>
        Ask3Index = 15,
        /// <summary>
        /// The index of the ask volume3 indicator.
        /// </summary>
        AskVolume3Index = 16,
        /// <summary>
        /// The index of the volume indicator.
        /// </summary>
        VolumeIndex = 17,
        /// <summary>
        /// The index of the amount indicator.
        /// </summary>
        AmountIndex = 18,
        /// <summary>
        /// The index of the open interest indicator.
        /// </summary>
        OpenInterestIndex = 19,
        /// <summary>
        /// The index of the settle indicator.
        /// </summary>
        SettleIndex = 20,
        /// <summary>
        /// The index of the open interest up down indicator.
        /// </summary>
        OpenInterestUpDownIndex = 21,
        /// <summary>
        /// The index of the last settle indicator.
        /// </summary>
        LastSettleIndex = 22,
        /// <summary>
        /// The index of the current volume indicator.
        /// </summary>
        CurrentVolumeIndex = 23,
        /// <summary>
        /// The index of the current amount indicator.
        /// </summary>
        CurrentAmountIndex = 24,
        /// <summary>
        /// The index of the day n close indicator.
        /// </summary>
        Day_N_CloseIndex = 25,
        /// <summary>
        /// The index of the bid4 indicator.
        /// </summary>
        Bid4Index = 26,
        /// <summary>
        /// The index of the bid volume4 indicator.
        /// </summary>
        BidVolume4Index = 27,
        /// <summary>
        /// The index of the ask4 indicator.
        /// </summary>
        Ask4Index = 28,
        /// <summary>
        /// The index of the ask volume4 indicator.
        /// </summary>
        AskVolume4Index = 29,
        /// <summary>
        /// The index of the bid5 indicator.
        /// </summary>
        Bid5Index = 30,
        /// <summary>
        /// The index of the bid volume5 indicator.
        /// </summary>
        BidVolume5Index = 31,
        /// <summary>
        /// The index of the ask5 indicator.
        /// </summary>
        Ask5Index = 32,
        /// <summary>
        /// The index of the ask volume5 indicator.
        /// </summary>
        AskVolume5Index = 33,
        /// <summary>
        /// The index of the bid6 indicator.
        /// </summary>
        Bid6Index = 34,
        /// <summary>
        /// The index of the bid volume6 indicator.
        /// </summary>
        BidVolume6Index = 35,
        /// <summary>
        /// The index of the ask6 indicator.
        /// </summary>
        Ask6Index = 36,
        /// <summary>
        /// The index of the ask volume6 indicator.
        /// </summary>
        AskVolume6Index = 37,
        /// <summary>
        /// The index of the volume5 day indicator.
        /// </summary>
        Volume5DayIndex = 38,
        /// <summary>
        /// The index of the up down rate5 indicator.
        /// </summary>
        UpDownRate5Index = 39,
        /// <summary>
        /// The index of the total asked volume indicator.
        /// </summary>
        TotalAskedVolumeIndex = 40,
        /// <summary>
        /// The index of the total bided volume indicator.
        /// </summary>
        TotalBidedVolumeIndex = 41,
        /// <summary>
        /// The index of the total asked money indicator.
        /// </summary>
        TotalAskedMoneyIndex = 42,
        /// <summary>
        /// The index of the total bided money indicator.
        /// </summary>
        TotalBidedMoneyIndex = 43,
        /// <summary>
        /// The index of the last open interest indicator.
        /// </summary>
        LastOpenInterestIndex = 44,
        /// <summary>
        /// The index of the trade time indicator.
        /// </summary>
        TradeTimeIndex = 45,
        /// <summary>
        /// The index of the day n2 close indicator.
        /// </summary>
        Day_N2_CloseIndex = 46,
        /// <summary>
        /// The index of the day n volume indicator.
        /// </summary>
        Day_N_VolumeIndex = 47,
        /// <summary>
        /// The index of the bid7 indicator.
        /// </summary>
        Bid7Index = 48,
        /// <summary>
        /// The index of the bid volume7 indicator.
        /// </summary>
        BidVolume7Index = 49,
        /// <summary>
        /// The index of the bid8 indicator.
        /// </summary>
        Bid8Index = 50,
        /// <summary>
        /// The index of the bid volume8 indicator.
        /// </summary>
        BidVolume8Index = 51,
        /// <summary>
        /// The index of the bid9 indicator.
        /// </summary>
        Bid9Index = 52,
        /// <summary>
        /// The index of the bid volume9 indicator.
        /// </summary>
        BidVolume9Index = 53,
        /// <summary>
        /// The index of the bid10 indicator.
        /// </summary>
        Bid10Index = 54,
        /// <summary>
        /// The index of the bid volume10 indicator.
        /// </summary>
        BidVolume10Index = 55,
        /// <summary>
        /// The index of the ask7 indicator.
        /// </summary>
        Ask7Index = 56,
        /// <summary>
        /// The index of the ask volume7 indicator.
        /// </summary>
        AskVolume7Index = 57,
        /// <summary>
        /// The index of the ask8 indicator.
        /// </summary>
        Ask8Index = 58,
        /// <summary>
        /// The index of the ask volume8 indicator.
        /// </summary>
        AskVolume8Index = 59,
        /// <summary>
        /// The index of the ask9 indicator.
        /// </summary>
        Ask9Index = 60,
        /// <summary>
        /// The index of the ask volume9 indicator.
        /// </summary>
        AskVolume9Index = 61,
        /// <summary>
        /// The index of the ask10 indicator.
        /// </summary>
        Ask10Index = 62,
        /// <summary>
        /// The index of the ask volume10 indicator.
        /// </summary>
        AskVolume10Index = 63,
        /// <summary>
        /// The index of the last value indicator.
        /// </summary>
        LastValueIndex = 64,
        /// <summary>
        /// From here the indexes jump from 64 to 128, so the values 65 to 127 are not used. Code
        /// that sizes an array by the largest index must allow for 256 slots, counting BadIndex,
        /// and not just for the number of members.
        /// </summary>
        AHIndex = 128,
        NHIndex = 129,
        CDPIndex = 130,
        NLIndex = 131,
        ALIndex = 132,
        QuakeIndex = 133,
        UpDownIndex = 134,
        UpDownRateIndex = 135,
        UpDown2Index = 136,
        AvageBuyPriceIndex = 137,
        AvageSellPriceIndex = 138,
        MidPriceIndex = 139,
        /// <summary>
        /// Each index from 128 to 180 has the same number as the stock field with the same base
        /// name in ZalmeLinStringId. Change both enums together.
        /// </summary>
        AvagePriceIndex = 140,
        StrengthIndex = 141,
        BidAskDiffIndex = 142,
        BidAskDiffPercentIndex = 143,
        LongShortBalanceIndex = 144,
        ShortReverseIndex = 145,
        ShortStopIndex = 146,
        /// <summary>
        /// Named as it stands. It must stay equal to StockFieldKaiCang, which is 147.
        /// </summary>
        KaiCangIndex = 147,
        PingCangVolumeIndex = 148,
        OpenInterestChangeIndex = 149,
        ChangeRateIndex = 150,
        FieldENameIndex = 151,
        FieldCNameIndex = 152,
        VolumeRateIndex = 153,
        TotalBidVolumeIndex = 154,
        TotalAskVolumeIndex = 155,
        TotalBidMoneyIndex = 156,
        TotalAskMoneyIndex = 157,
        UpDownRate2Index = 158,
        DirectionIndex = 159,
        TotalVolumeIndex = 160,
        FirstVolumeRateIndex = 161,
        FirstUpdownRateDiffIndex = 162,
        Day_N_UpdownIndex = 163,
        Day_N_UpdownRateIndex = 164,
        IDIndex = 165,
        /// <summary>
        /// Unlike the other members, this name puts the digit after Index. Its value, 166, matches
        /// StockFieldBidAskDiffPercent1.
        /// </summary>
        BidAskDiffPercentIndex1 = 166,
        BidAskDiffPercentIndex2 = 167,
        BidAskDiffPercentIndex3 = 168,
        Day_N2_UpdownIndex = 169,
        Day_N2_UpdownRateIndex = 170,
        WinnerIndex = 171,
        OpenUpdownRateIndex = 172,
        DayNDownRateIndex = 173,
        LowUpdownRateIndex = 174,
        Cyq90Index = 175,
        RoeIndex = 176,
        MarketValueIndex = 177,
        DayNUpRateIndex = 178,
        Winner5Index = 179,
        /// <summary>
        /// The last calculated index, 180. Nothing uses the values 181 to 199.
        /// </summary>
        LastCalcIndex = 180,

        /// <summary>
        /// This index stands apart at 200 and pairs with StockFieldDealer.
        /// </summary>
        DealerIndex = 200,

        /// <summary>
        /// The value 255 marks a bad or unknown index and fits exactly in one byte. It has no
        /// trailing comma, so a new member added after it needs a comma first.
        /// </summary>
        BadIndex = 255
    }
}
