using System.Collections.Generic;
using Base.DataSet.Consumer;
using Base.DataSet.Producer;

namespace Base.DataSet
{
    /// <summary>
    /// The generic implementation of consumer and productor
    /// They are by nature the same obbject
    /// </summary>
    internal abstract class ConsumerProductor : IDataConsumer, IDataProductor
    {
        #region Constuctor
        protected ConsumerProductor()
        {
        }
        #endregion

        #region Utility
        protected List<IDataConsumer> Consumers { get;  private set; }
        protected List<IDataProductor> Productors { get; private set; }

        /// <summary>
        /// It's time to destroy the object, clear any reference hold alive
        /// </summary>
        public void Destroy()
        {
            if (Productors != null)
                foreach (var item in Productors.ToArray())
                {
                    // UnregisterConsumer on the productor also calls back UnregisterProductor on
                    // this object, so Productors shrinks during the loop.
                    item.UnregisterConsumer(this);
                }

            if (Consumers != null)
                foreach (var item in Consumers.ToArray())
                {
                    item.UnregisterProductor(this);
                }

            OnDestroy();
        }

        /// <summary>
        /// The destroy process is done
        /// </summary>
        protected virtual void OnDestroy()
        {
            // not nothing here by default
        }

        /// <summary>
        /// Calls consumers synchronously on the caller's thread, in registration order.
        /// </summary>
        protected void NotifyConsumersDataEventDirect(OperationInfo opInfo)
        {
            if (Consumers != null)
                foreach (IDataConsumer consumer in Consumers)
                {
                    consumer.ProductorDataEvent(this, opInfo);
                }
        }
        #endregion

        #region IDataConsumer
        // This consumer is a consumer of this productor
        public void RegisterProductor(IDataProductor productor)
        {
            if (this.Productors == null)
                this.Productors = new List<IDataProductor>();

            // Duplicates are not checked; registering the same productor twice adds it twice.
            Productors.Add(productor);
            OnProductorRegistered(productor);
        }

        /// <summary>
        /// a productor called productoer just registered!
        /// </summary>
        /// <param name="productor"></param>
        protected virtual void OnProductorRegistered(IDataProductor productor)
        {
        }

        public void UnregisterProductor(IDataProductor productor)
        {
            // Runs the hook even when no productor list exists yet.
            if (this.Productors != null)
                this.Productors.Remove(productor);
            OnProductorUnregistered(productor);
        }

        /// <summary>
        /// Override to clear the state
        /// </summary>
        /// <param name="productor"></param>
        protected virtual void OnProductorUnregistered(IDataProductor productor)
        {
        }

        public void ProductorDataEvent(IDataProductor productor, OperationInfo opInfo)
        {
            // pass to override method, for specific implementation
            OnProductorDataEvent(productor, opInfo);
        }

        /// <summary>
        /// An event that indicating a productor is sending some info to this consumer
        /// </summary>
        /// <example>
        /// A HistoricDataSet is notifying a FormulaDataSet the render(or data)
        /// block to its down line list views...
        /// </example>
        /// <param name="opInfo"></param>
        internal virtual void OnProductorDataEvent(IDataProductor productor, OperationInfo opInfo)
        {
        }
        #endregion

        #region IDataProductor
        // This productor is productiing for the consumer
        public void RegisterConsumer(IDataConsumer consumer)
        {
            if (this.Consumers == null)
                this.Consumers = new List<IDataConsumer>();

            // Registration is two-way: the consumer is told about this productor, so callers must
            // not also call RegisterProductor themselves.
            this.Consumers.Add(consumer);

            consumer.RegisterProductor(this);
        }

        public void UnregisterConsumer(IDataConsumer consumer)
        {
            if (this.Consumers != null)
            {
                // Removing a consumer also detaches this productor from it, keeping both sides
                // consistent.
                this.Consumers.Remove(consumer);
                consumer.UnregisterProductor(this);
            }
        }
        #endregion
    }
}
