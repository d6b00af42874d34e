/*
 * Three-way trend of a data set: up, down or equal.
 */
namespace Base.DataSet
{
    enum DataSetTrend { Up, Down, Equal }
}
