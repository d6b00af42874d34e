namespace ZalmeLin
{
    /// <summary>
    /// The progress sink of the stock pages; its implementations declare no members.
    /// </summary>
    public interface IStocksProgress
    {
    }
}
