namespace ZalmeLin.Chart.Pages.Models
{
    /// <summary>
    /// Stock field ids by their Chinese names, as the server numbers them (VCPIndex).
    /// </summary>
    public static class SID
    {
        public const int 名称 = (int)VCPIndex.FieldCNameIndex;
    }

    /// <summary>
    /// Bits of a stock item's change flag. Field ids below 64 have their own bit; the derived
    /// fields above move with the last price and share its bit.
    /// </summary>
    public enum FieldMask : ulong
    {
        鼠标 = 1UL << (int)VCPIndex.PriceIndex,
    }
}
