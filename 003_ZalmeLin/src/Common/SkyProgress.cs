/*
 * Supplies the object stored in StocksProgress.Progress; it declares no members of its own.
 */
namespace ZalmeLin.Common
{
    class SkyProgress : IStocksProgress
    {
    }
}
