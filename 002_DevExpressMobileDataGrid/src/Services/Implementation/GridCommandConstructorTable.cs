/*
 * Maps each GridCommandId to a reflected ConstructorInfo, adding nothing to the Dictionary it
 * derives from.
 */
using System.Collections.Generic;
using System.Reflection;
using DevExpress.Mobile.DataGrid.Commands;

namespace DevExpress.Mobile.DataGrid.Services.Implementation {
    public class GridCommandConstructorTable : Dictionary<GridCommandId, ConstructorInfo> {
    }
}
