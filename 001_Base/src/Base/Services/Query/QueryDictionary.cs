using System.Collections.Generic;

using Base.Util;

namespace Base.Services.Query
{
    /// <summary>
    /// Contains the gruop of common paramters of a service query.
    /// </summary>
    internal abstract class QueryDictionary
    {
        #region Fields (2)

        /// <summary>
        /// Contains the common paramters of the query.
        /// </summary>
        protected IDictionary<string, object> Values;

        #endregion Fields

        #region Properties (10)

        /// <summary>
        /// Gets or Sets the query string association with key.
        /// </summary>
        /// <param name="key">The key to be read from the IDictionary.</param>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// The key is not found.
        /// </exception>
        public object this[string key]
        {
            get {
                // Reading a key that was never set throws KeyNotFoundException, because the
                // dictionary is indexed directly.
                return Values[key];
            }
            set {
                MapUtility.PutValue(key, value, Values);
            }
        }

        /// <summary>
        /// Gets or Sets the mode of the query local action.
        /// </summary>
        /// <seealso cref="Base.Services.Query.LocalQueryMode"/>
        public LocalQueryMode QueryMode
        {
            get {
                // Throws if QueryMode was never set, or if the stored object does not box a
                // LocalQueryMode.
                return (LocalQueryMode)this["QueryMode"];
            }
            set {
                this["QueryMode"] = value;
            }
        }

        /// <summary>
        /// Sets the returned ContentType of the service.
        /// </summary>
        /// <seealso cref="Base.Services.Query.QueryContentType"/>
        internal QueryContentType ContentType
        {
            // Write-only; the value can be read back only through the indexer with the key
            // "ContentType".
            set {
                this["ContentType"] = value;
            }
        }

        /// <summary>
        /// Sets the ServiceLocation from where the query comes from.
        /// </summary>
        internal ServiceLocation Location
        {
            set {
                this["Location"] = value;
            }
        }

        #endregion Properties

        #region Constructors (1)

        protected QueryDictionary()
        {
            // The default string comparer is case-sensitive, so "QueryMode" and "queryMode" are
            // separate entries.
            Values = new Dictionary<string, object>();
        }

        #endregion Constructors
    }
}
