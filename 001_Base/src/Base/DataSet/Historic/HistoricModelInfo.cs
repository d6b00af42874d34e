/*
 * Historic-series model settings: a layout plus helpers that read the HistoricQueryInfo stored in
 * QueryInfo to compare stock items or test for an empty code.
 */
using Base.Util;
using Base.Tables;

namespace Base.DataSet.Historic
{
    internal class HistoricModelInfo : DataSetModelInfo
    {
        public HistoricModelInfo(bool isFixedSize) : base(isFixedSize) { }

        public HistoricLayout Layout;

        public bool IsSharingSymbol(HistoricModelInfo model)
        {
            return (this.QueryInfo as HistoricQueryInfo).stockItem == (model.QueryInfo as HistoricQueryInfo).stockItem;
        }

        public bool IsEmpty()
        {
            return (this.QueryInfo as HistoricQueryInfo).stockItem.Code.Length == 0;
        }
    }
}
