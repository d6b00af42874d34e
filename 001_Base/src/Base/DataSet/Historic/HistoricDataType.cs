namespace Base.DataSet.Historic
{
    /// <summary>
    /// Column indexes of a history record in the data set's store.
    /// </summary>
    enum HistoricDataType
    {
        open = 1,
    }
}
