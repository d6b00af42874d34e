/*
 * Event data with a read-only Value and a write-only Transformed, so handlers read one and set the
 * other.
 */
using System;

namespace Base.Board.Device
{
    class TransformerEventArgs : EventArgs
    {
        private double _value;
        private double _transformed;

        public double Value { get { return _value; } }
        public double Transformed { set { _transformed = value; } }
    }
}
