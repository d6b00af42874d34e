/*
 * A consumer registers and unregisters producers and receives their data events along with
 * OperationInfo.
 */
using Base.DataSet.Producer;

namespace Base.DataSet.Consumer
{
    interface IDataConsumer
    {
        void RegisterProductor(IDataProductor productor);
        void UnregisterProductor(IDataProductor productor);

        void ProductorDataEvent(IDataProductor productor, OperationInfo opInfo);
    }
}
