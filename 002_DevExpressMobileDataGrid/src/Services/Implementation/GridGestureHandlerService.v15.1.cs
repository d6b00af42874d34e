/*
 * Exposes the grid's gesture handling as an IGestureHandlerService by forwarding each gesture and
 * its data to the control's GestureHandler and returning that handler's result unchanged.
 */
using System;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.Core.Services;
namespace DevExpress.Mobile.DataGrid.Services.Implementation {
    public class GridGestureHandlerService : IGestureHandlerService {
        readonly GridControl control;
        public GridGestureHandlerService(GridControl control) {
            if(control == null)
                throw new ArgumentNullException("control");
            this.control = control;
        }
        public bool HandleGesture(Gesture gesture, GestureData data) {
            return control.GestureHandler.HandleGesture(gesture, data);
        }
    }
}
