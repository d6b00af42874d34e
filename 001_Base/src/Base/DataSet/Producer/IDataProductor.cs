/*
 * A data producer from which a consumer can unregister itself.
 */
using Base.DataSet.Consumer;

namespace Base.DataSet.Producer
{
    interface IDataProductor
    {
        void UnregisterConsumer(IDataConsumer consumer);
    }
}
