/*
 * Period of historic data points, from tick to year, plus Undefined.
 */
namespace Base.DataSet
{
    public enum HistoricDataSetType { Undefined, Tick, Minute, Day, Week, Month, Year }
}
