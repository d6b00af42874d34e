/*
 * Keeps a zoom level that is fixed at construction. Each ZoomInfo is forwarded to
 * ZoomValuedChanged subscribers without changing that level.
 */
using System;


namespace Base.Drawing.Calculus.Zoom
{
    class ZoomManager
    {
        #region Events (1)

        public event EventHandler<ZoomEventArgs> ZoomValuedChanged;

        #endregion Events

        #region Properties (1)

        public double ZoomLevel { get; private set; }

        #endregion Properties

        #region Constructors (1)

        public ZoomManager(double zoomLevel)
        {
            this.ZoomLevel = zoomLevel;
        }

        #endregion Constructors

        public void CheckSetZoomValue(ZoomInfo info)
        {
            // Copying the delegate first means the null check and the call use the same subscriber
            // list.
            var handler = ZoomValuedChanged;
            if (handler != null)
                handler(this, new ZoomEventArgs(info));
        }
    }
}
