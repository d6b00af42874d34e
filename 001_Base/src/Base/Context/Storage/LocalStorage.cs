/*
 * Abstract key-value store that Settings persists into, with a write-only indexer, a TryGetValue
 * lookup and Save.
 */
namespace Base.Context.Storage
{
    public abstract class LocalStorage
    {
        public abstract object this[string key] { set; }
        public abstract bool TryGetValue(string key, out object value);
        public abstract void Save();
    }
}
