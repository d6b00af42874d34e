using System.Collections.Generic;
using Base.DataSet.Consumer;

namespace Base.DataSet.Producer
{
    /// <summary>
    /// A framework frame to construct a productor object
    /// </summary>
    class DataProductor : IDataProductor
    {
        List<IDataConsumer> _Consumers;

        public void UnregisterConsumer(IDataConsumer consumer)
        {
            // Assumes _Consumers has been created; there is no null check here.
            this._Consumers.Remove(consumer);
            consumer.UnregisterProductor(this);
        }
    }
}
