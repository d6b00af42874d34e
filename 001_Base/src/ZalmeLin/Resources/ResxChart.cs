/*
 * Exposes chart label strings as static properties. Each one passes a key equal to its own name to
 * the inherited GetString, so a missing or failing lookup shows the key text. Nothing is cached:
 * each read performs a fresh lookup, so assigning a new resourceLoader changes the next value
 * returned.
 */
namespace ZalmeLin.Resources
{
    class ResxChart :ResxBase
    {
      
        /// <summary>
        /// The four Data_ entries are looked up by these exact keys. Renaming a property does not
        /// rename its key, which is the quoted literal.
        /// </summary>
        public static string Data_Daily
        {
            get
            {
                return GetString("Data_Daily");
            }
        }
        public static string Data_Minutes
        {
          get
          {
            return GetString("Data_Minutes");
          }
        }
        public static string Data_Monthly
        {
            get
            {
                return GetString("Data_Monthly");
            }
        }
        public static string Data_Weekly
        {
            get
            {
                return GetString("Data_Weekly");
            }
        }
        /// <summary>
        /// Scale_ entries. The key "Scale_Logaritmic" is spelled as written and must match the
        /// resource exactly.
        /// </summary>
        public static string Scale_Lineal
        {
            get
            {
                return GetString("Scale_Lineal");
            }
        }
        public static string Scale_Logaritmic
        {
            get
            {
                return GetString("Scale_Logaritmic");
            }
        }
        public static string Scale_Percentual
        {
            get
            {
                return GetString("Scale_Percentual");
            }
        }
        /// <summary>
        /// The Tool_ entries start here and run through Tool_Triangle, in alphabetical order of the
        /// key.
        /// </summary>
        public static string Tool_Channel
        {
            get
            {
                return GetString("Tool_Channel");
            }
        }
        public static string Tool_Ellipse
        {
            get
            {
                return GetString("Tool_Ellipse");
            }
        }
        public static string Tool_Line
        {
            get
            {
                
                return GetString("Tool_Line");
            }
        }
        /// <summary>
        /// The key "Tool_Paralell" keeps this spelling; a resource named any other way would not be
        /// found, and the key would be shown instead.
        /// </summary>
        public static string Tool_Paralell
        {
            get
            {
                return GetString("Tool_Paralell");
            }
        }
        public static string Tool_Pointer
        {
            get
            {
                return GetString("Tool_Pointer");
            }
        }
        public static string Tool_Polygon
        {
            get
            {
                return GetString("Tool_Polygon");
            }
        }
        public static string Tool_Rectangle
        {
            get
            {
                return GetString("Tool_Rectangle");
            }
        }
        /// <summary>
        /// The three Regression keys differ only by suffix, so each getter must keep its own
        /// literal.
        /// </summary>
        public static string Tool_RegressionChannel
        {
            get
            {
                return GetString("Tool_RegressionChannel");
            }
        }
        public static string Tool_RegressionLine
        {
            get
            {
                return GetString("Tool_RegressionLine");
            }
        }
        public static string Tool_Regressions
        {
            get
            {
                return GetString("Tool_Regressions");
            }
        }
        public static string Tool_StdDevChannel
        {
            get
            {
                return GetString("Tool_StdDevChannel");
            }
        }
        public static string Tool_Support
        {
            get
            {
                return GetString("Tool_Support");
            }
        }
        public static string Tool_Triangle
        {
            get
            {
                return GetString("Tool_Triangle");
            }
        }
        /// <summary>
        /// The Type_ entries end the list. Type_Lineal and Scale_Lineal are separate keys and can
        /// hold different text.
        /// </summary>
        public static string Type_Candle
        {
            get
            {
                return GetString("Type_Candle");
            }
        }
        public static string Type_Lineal
        {
            get
            {
                return GetString("Type_Lineal");
            }
        }
        public static string Type_Mountain
        {
            get
            {
                return GetString("Type_Mountain");
            }
        }
        /// <summary>
        /// Like every property above, this one throws nothing: GetString catches lookup failures
        /// and returns the key.
        /// </summary>
        public static string Type_OHLC
        {
            get
            {
                return GetString("Type_OHLC");
            }
        }
    }
}
