/*
 * Declares the value-to-device and device-to-value events, and each one carries a
 * TransformerEventArgs.
 */
using System;

namespace Base.Board.Device
{
    class DeviceTransformer : IDeviceTransformer
    {
        public event EventHandler<TransformerEventArgs> FireValueToDevice;

        public event EventHandler<TransformerEventArgs> FireDeviceToValue;
    }
}
