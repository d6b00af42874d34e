/*
 * Holds app-wide state in a dictionary handed to Initialize, which seeds the defaults. Typed
 * static properties read or write keys in that dictionary. Most getters return fixed values
 * instead while AppUtility.IsDesignMode is true.
 */
using System;
using System.Collections.Generic;
using Base.DataSet.Historic;
using ZalmeLin.PortableCode.Util;


namespace Base.Context
{
    public static class AppContext
    {
        private static IDictionary<string, object> _state;
        public static string SymbolCode { get { return GetValue("Symbol") as string; } }
        /// <summary>
        /// Outside design mode, the int and bool casts unbox the stored object, so Initialize must
        /// have run first; a missing key yields null, and the cast then throws.
        /// </summary>
        public static int CompUnits { get { return AppUtility.IsDesignMode ? 5 : (int) GetValue("CompUnits"); } }
        public static string CompType { get { return AppUtility.IsDesignMode ? "m" : GetValue("CompType") as string; } }
        public static int ZoomLevel { get { return AppUtility.IsDesignMode ? 75 : (int) GetValue("ZoomLevel"); } }
        public static string SessionTicket { set { SetValue("SessionTicket", value); } }

        public static string ParamsToAdd { set { SetValue("ParamToAdd", value); } }

        public static string UserName { set { SetValue("UserName", value); } }

        public static string Password { set { SetValue("Password", value); } }
        public static bool IsFixedSize { get { return AppUtility.IsDesignMode || (bool) GetValue("IsFixedSize"); } }

        public static bool IsRtLabelEnabled { get { return AppUtility.IsDesignMode || (bool) GetValue("EnableRtLabel"); } }


        internal static HistoricLayout ChartLayout { get { return AppUtility.IsDesignMode ? HistoricLayout.Candle : (HistoricLayout) GetValue("ChartLayout"); } }

        public static void Initialize(IDictionary<string, object> state)
        {
            // The dictionary is kept by reference, so the caller sees every later SetValue in it.
            _state = state;
            // CompUnits starts at -1 at run time, while design mode reports 5.
            SetValue("CompUnits", -1);
            SetValue("CompType", "m");
            SetValue("ChartLayout", HistoricLayout.Candle);
            SetValue("ZoomLevel", 75);

            SetValue("IsFixedSize", false);
            SetValue("EnableRtLabel", true);

            // Both service addresses are stored as absolute Uri objects, one plain and one
            // secured.
            SetValue("WebServiceAddress", new Uri("http://monitor.quotesvc.example/marketmonitor/xmlservices.aspx", UriKind.Absolute));
            SetValue("SecuredWebServiceAddress", new Uri("https://monitor.quotesvc.example/marketmonitor/xmlservices.aspx", UriKind.Absolute));
        }

        private static void SetValue(string key, object value, bool saveContext = false)
        {
            _state[key] = value;
        }

        private static object GetValue(string key)
        {
            // A null dictionary or a missing key gives null rather than throwing.
            return _state == null || _state.ContainsKey(key) == false ? null : _state[key];
        }
    }
}
