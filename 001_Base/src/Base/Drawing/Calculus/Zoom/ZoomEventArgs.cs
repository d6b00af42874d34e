/*
 * Event data that carries the ZoomInfo which ZoomManager.CheckSetZoomValue passes to its
 * ZoomValuedChanged subscribers.
 */
using System;

namespace Base.Drawing.Calculus.Zoom
{
    class ZoomEventArgs : EventArgs
    {
        #region Properties (1)
        public ZoomInfo Info { get; private set; }

        #endregion Properties

        #region Constructors (1)

        internal ZoomEventArgs(ZoomInfo info) { this.Info = info; }

        #endregion Constructors
    }
}
