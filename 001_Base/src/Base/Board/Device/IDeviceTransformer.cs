using System;

namespace Base.Board.Device
{
    /// <summary>
    /// Converts between data values and device coordinates through its two events.
    /// </summary>
    interface IDeviceTransformer
    {
        event EventHandler<TransformerEventArgs> FireValueToDevice;

        event EventHandler<TransformerEventArgs> FireDeviceToValue;
    }
}
