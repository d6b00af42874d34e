/*
 * A query dictionary preset to FormulaSeries content at the local service. The Formula setter
 * stores its value under the "Formula" key.
 */
using Base.DataSet.Formula;
using Base.Services.Query;

namespace Base.DataSet.Formula
{
    class FormulaQueryInfo : QueryDictionary
    {

        public FormulaItem Formula { set { this["Formula"] = value; } }

        public FormulaQueryInfo()
        {
            ContentType = QueryContentType.FormulaSeries;
            Location = ServiceLocation.LocalService;
        }
    }
}
