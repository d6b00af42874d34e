/*
 * Adapts LocalStorage to a static dictionary that App sets to Application.Properties; Dict must be
 * assigned before any read or write, and Save starts persisting without waiting.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Base.Context.Storage
{
    public class WindowsStoreStorage : LocalStorage
    {
        public static IDictionary<string, object> Dict;

        public override object this[string key]
        {
            set
            {
                Dict[key] = value;
            }
        }

        public override bool TryGetValue(string key, out object value)
        {
            return Dict.TryGetValue(key, out value);
        }

        public override void Save()
        {
            Xamarin.Forms.Application.Current.SavePropertiesAsync();
        }

    }
}
