/*
 * Base class for resource string lookups through the static resourceLoader.
 */
using System;
using ZalmeLin.Resources;

namespace ZalmeLin.Resources
{
    class ResxBase
    {

        public static IResourceLoader resourceLoader = null;               
        
        static ResxBase()
        {
        }

        /// <summary>
        /// Falls back to the key itself when the lookup returns null, empty or whitespace, or
        /// throws, which includes the case where resourceLoader is still null.
        /// </summary>
        public static string GetString(string name)
        {
            try
            {
                var val = resourceLoader.GetString(name);
                return string.IsNullOrWhiteSpace(val) ? name : val;
            }
            catch (Exception)
            {
                return name;
            }
           
        }
    }
}
