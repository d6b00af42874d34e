/*
 * Chart drawing styles for historic data; AppContext defaults to Candle.
 */
namespace Base.DataSet.Historic
{
    enum HistoricLayout
    {
        None,
        Ohlc,
        Candle,
        Lineal,
        Mountain
    }
}
