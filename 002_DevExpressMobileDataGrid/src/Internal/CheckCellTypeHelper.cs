/*
 * Clears a reusable cell reference when its exact runtime type differs from the wanted type; a
 * subclass also counts as different, and null stays null.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using System;

    internal class CheckCellTypeHelper {
        public static void CheckCellType(ref IBaseEdit cell, Type type) {
            if(cell == null) {
                return;
            }
            if(!cell.GetType().Equals(type)) {
                cell = null;
            }
        }
    }
}
