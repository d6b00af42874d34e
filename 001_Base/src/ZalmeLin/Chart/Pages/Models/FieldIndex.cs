/*
 * Maps the quote fields the chart header shows onto the server's VCPIndex field ids, so a member's
 * value addresses a record by server id. Several names differ from their source: Buy and Sell take
 * the first bid and ask levels, and TotalOpen takes open interest.
 */
namespace ZalmeLin.Chart.Pages.Models
{
    /// <summary>
    /// The quote fields the chart header draws, by the server's field ids (VCPIndex).
    /// </summary>
    public enum FieldIndex
    {
        CodeIndex = VCPIndex.FieldENameIndex,
        NameIndex = VCPIndex.FieldCNameIndex,
        OpenIndex = VCPIndex.OpenIndex,
        HighIndex = VCPIndex.HighIndex,
        LowIndex = VCPIndex.LowIndex,
        PriceIndex = VCPIndex.PriceIndex,
        BuyPriceIndex = VCPIndex.Bid1Index,
        BuyVolumeIndex = VCPIndex.BidVolume1Index,
        SellPriceIndex = VCPIndex.Ask1Index,
        SellVolumeIndex = VCPIndex.AskVolume1Index,
        TotalVolumeIndex = VCPIndex.VolumeIndex,
        AmountIndex = VCPIndex.AmountIndex,
        TotalOpenIndex = VCPIndex.OpenInterestIndex,
        LastSettleIndex = VCPIndex.LastSettleIndex,
        /// <summary>
        /// The two limit fields take literal ids, not VCPIndex members.
        /// </summary>
        LimitUpIndex = 23,
        LimitDownIndex = 24,
        UpDownIndex = VCPIndex.UpDownIndex,
        UpDownRateIndex = VCPIndex.UpDownRateIndex,
        TotalBidVolumeIndex = VCPIndex.TotalBidVolumeIndex,
        TotalAskVolumeIndex = VCPIndex.TotalAskVolumeIndex,
    }
}
