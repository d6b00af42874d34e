/*
 * Keeps the wrapped XML object behind a per-instance lock, so subclasses read or replace the
 * reference atomically; work on the returned object is not covered by the lock.
 */
using Base.Xml;

namespace ZalmeLin.Chart.Bridge {
    internal class BridgeBase {
        protected object Mutex { get; private set; }
        private Wrap wrappedObject;
        internal Wrap Wrapping {
            get {
                Wrap ret;
                lock(Mutex)
                    ret = wrappedObject;
                return ret;
            }
            set {
                lock(Mutex)
                    wrappedObject = value;
            }
        }

        internal BridgeBase(Wrap wrap) {
            Mutex = new object();
            wrappedObject = wrap;
        }
    }
}
