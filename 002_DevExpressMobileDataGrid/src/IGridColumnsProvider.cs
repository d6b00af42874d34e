/*
 * Contract for producing a list of grid columns on demand.
 */
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid {
    public interface IGridColumnsProvider {
        IList<GridColumn> GenerateColumns();
    }
}
