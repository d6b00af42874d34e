/// <summary>
/// Identifies a stock by its numeric market and its string code.
/// </summary>
public struct CStockHeadImplInterface
{
    public ushort Market;
    public string Code;
}
