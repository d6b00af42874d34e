/*
 * Declares an empty internal class with no members or behavior.
 */
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Android.Services
{
    internal class IGridDataSourceCreationService
    {
    }
}
