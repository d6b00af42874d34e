/*
 * Application settings kept in a LocalStorage key-value store and exposed as static properties
 * with defaults, plus plain static fields for runtime flags and connection data. Property setters
 * write through to storage at once. Getters fall back to a default when the key is absent or the
 * store cannot answer. SettingParser fills many of these properties from XML. Save and Load also
 * mirror a subset into a FlatBuffers file, sky1.dat, and the two methods must keep its field order
 * in step. storage must be assigned before any setter runs.
 */
using System.Collections.Generic;
using System.IO;
using Base.Context.Storage;
using FlatBuffers;
using ZalmeLin.Chart.Pages.Models;
using System;
using Base.DataSet.Formula;
using ZalmeLin.Chart.Main;
using ZalmeLin.Common;

namespace Base.Context
{
    public class Settings
    {
        public enum UsedSymbolSource
        {
            Index,
            Favourite,
            Table
        }

        public static ushort ServerProtocolVersion = 1;
        /// <summary>
        /// Written to and read back from sky1.dat; Load never lets it drop below 3.
        /// </summary>
        public static ushort AlertedProtocolVersion = 3;
        public static ushort ServerClientVersion = 258;

        public static bool isSleeping = false;
        public static bool isLoginFirst = false;
        public static bool PageAnimating = false;
        public static bool ShowUpdate = true;
        public static bool PagePopAnimating = false;
        public static bool LanguageChanged = false;

        static readonly TimeSpan DefaultLiveUpdatingInterval = new TimeSpan(0, 0, 1);
        static readonly TimeSpan DefaultNewsUpdatingInterval = new TimeSpan(0, 1, 0);
        static readonly string DefaultLastUsedIndex = "010098DAX";
        static readonly string DefaultLastUsedTableSymbol = "010098DAX";
        static readonly string DefaultLastUsedFavourite = "010034EURUS";
        static readonly UsedSymbolSource DefaultLastUsedSymbolSource = UsedSymbolSource.Index;
        static readonly List<string> DefaultFavouritesStocks = new List<string> { "010034EURUS", "010096.IBEX", "010097SX5E", "010098DAX", "010096.DJI", "010096.NDX", "010096.FTSE" };
        static readonly List<string> DefaultFavouritesStocks_EN = new List<string> { "010034EURUS", "010094PX1", "010097SX5E", "010098DAX", "010096.DJI", "010096.NDX", "010096.FTSE", "010095.SPX" };
        static readonly List<string> DefaultFavouritesStocks_ES = new List<string> { "010034EURUS", "010096.IBEX", "010097SX5E", "010098DAX", "010096.DJI", "010096.NDX", "010096.FTSE", "010095.SPX" };
        static readonly List<string> DefaultFavouritesStocks_FR = new List<string> { "010034EURUS", "010094PX1", "010097SX5E", "010098DAX", "010096.DJI", "010096.NDX", "010096.FTSE", "010095.SPX" };
        static readonly List<string> DefaultFavouritesStocks_DE = new List<string> { "010034EURUS", "010094PX1", "010097SX5E", "010098DAX", "010096.DJI", "010096.NDX", "010096.FTSE", "010095.SPX" };
        static readonly List<string> DefaultFavouritesStocks_IT = new List<string> { "010034EURUS", "010094PX1", "010097SX5E", "010098DAX", "010096.DJI", "010096.NDX", "010096.FTSE", "010095.SPX" };
        static readonly List<string> DefaultFavouritesExchanges = new List<string> { "0002", "0020", "0034", "0096", "0060", "0003", "0004", "0001", "0015", "0006", "0113", "0072", "0095", "0005"};

        /// <summary>
        /// Backing store for every property below. The getters tolerate it being unset, but the
        /// setters do not.
        /// </summary>
        public static LocalStorage storage;

        public static bool SystemExiting = false;

        public static string Language
        {
            get { return getValue("App.Language", ""); }
            set
            {
                // LanguageChanged is recomputed only when a language was already set. Going from
                // "en" to "de" sets it true, "en" to "en" sets it false, and a first assignment
                // leaves it as it was.
                string oldLanguage = Language;
                if (!string.IsNullOrEmpty(oldLanguage))
                {
                    LanguageChanged = (oldLanguage != value);
                }
                putValue("App.Language", value);
            }
        }

        public static string UpdateURL
        {
            get { return getValue("App.UpdateUrl", ""); }
            set { putValue("App.UpdateUrl", value); }
        }

        public static string IPURL
        {
            get { return getValue("App.IPURL", ""); }
            set { putValue("App.IPURL", value); }
        }

        public static bool IsSaveCredentials
        {
            // Saving credentials and auto-login both default to true when they were never stored.
            get { return getValue("Credentials.Save", true); }
            set { putValue("Credentials.Save", value); }
        }

        public static string IPS
        {
            get { return getValue("Login.IPS", ""); }
            set { putValue("Login.IPS", value); }
        }

        public static string PORTS
        {
            get { return getValue("Login.PORTS", ""); }
            set { putValue("Login.PORTS", value); }
        }

        public static string GetVersion()
        {
            // Always returns " 1.2" with a leading space, so TitleAll reads as Title followed by a
            // space and 1.2.
            return string.Format(" {0}.{1}", 1, 2);
        }

        public static string TitleAll
        {
            get { return Title + GetVersion(); }
        }

        public static string IPReal;
        public static string[] arrIP = null;
        public static string IP = String.Empty;
        /// <summary>
        /// Default port; SettingParser replaces it when it finds a valid PORT attribute.
        /// </summary>
        public static int Port = 8810;

        public static string Title
        {
            get { return getValue("App.Title", ""); }
            set { putValue("App.Title", value); }
        }

        public static string Company
        {
            get { return getValue("App.Company", ""); }
            set { putValue("App.Company", value); }
        }

        public static string Tel
        {
            get { return getValue("App.Tel", ""); }
            set { putValue("App.Tel", value); }
        }

        public static string HomePage
        {
            get { return getValue("App.HomePage", ""); }
            set { putValue("App.HomePage", value); }
        }

        public static string NewsPage
        {
            get { return getValue("App.NewsPage", ""); }
            set { putValue("App.NewsPage", value); }
        }

        public static string UserName
        {
            get { return getValue("Credentials.User.Name", ""); }
            set { putValue("Credentials.User.Name", value); }
        }

        public static string Password
        {
            get { return getValue("Credentials.User.Password", ""); }
            set { putValue("Credentials.User.Password", value); }
        }

        public static string Favorite
        {
            get { return getValue("Favorites.Stocks.Ex", ""); }
            set { putValue("Favorites.Stocks.Ex", value); }
        }

        #region UI Chart Formula Model

        public static string Formula
        {
            // The formula and its add-on default to MACD and MA when nothing was stored.
            get { return getValue("Last.Used.Formula", "MACD"); }
            set { putValue("Last.Used.Formula", value); }
        }

        public static string AddonFormula
        {
            get { return getValue("Last.Used.FormulaAddOn", "MA"); }
            set { putValue("Last.Used.FormulaAddOn", value); }
        }

        public static bool ScreenOn
        {
            get { return getValue("App.ScreenOn", true); }
            set { putValue("App.ScreenOn", value); }
        }

        public static bool IsAutoLogin
        {
            get { return getValue("Auto.Login.Enabled", true); }
            set { putValue("Auto.Login.Enabled", value); }
        }

        public static int HistoricSize { get { return getHistoricSize(); } }
        #endregion

        #region workspaces

        /// <summary>
        /// Filled in place by LoadFormula through a ref argument.
        /// </summary>
        public static FormulaFile formulaFile = new FormulaFile();

        /// <summary>
        /// Stored under Workspace.Last; it is null when no workspace name was saved.
        /// </summary>
        public static string LastWorkspaceName { get { return getLastChartStudyName(); } set { setLastChartStudyName(value); } }

        /// <summary>
        /// Picks one of four file names from the phone or pad form factor and the English flag.
        /// </summary>
        public static string GetSettingFile()
        {
            if (StockItemBase.isPhone)
            {
                if (StockItemBase.IsEnglish)
                    return "phone_eng.xml";
                else
                    return "phone.xml";
            }
            else
            {
                if (StockItemBase.IsEnglish)
                    return "pad_eng.xml";
                else
                    return "pad.xml";
            }
        }

        /// <summary>
        /// Defaults are parsed with isLocal true, so an already stored IP is kept. LoadSettings
        /// parses with false and lets the stream override it.
        /// </summary>
        public static void LoadDefaultSettings(Stream stream)
        {
            SettingParser.Parse(stream, true);
        }

        public static void LoadSettings(byte[] byteArray)
        {
            // The stream wraps the given array without copying it.
            Stream stream = new MemoryStream(byteArray);
            SettingParser.Parse(stream, false);
        }

        private static int getHistoricSize()
        {
            // The historic size defaults to 300 when it is unset or cannot be read.
            return getValue<int>("Historic.Size", 300);
        }

        private static void setLastChartStudyName(string name)
        {
            putValue("Workspace.Last", name);
        }

        private static string getLastChartStudyName()
        {
            return getValue<string>("Workspace.Last", null);
        }

        /// <summary>
        /// Each workspace's content lives under its own key, "Workspace.Content." followed by the
        /// name. Reading an unknown name gives null.
        /// </summary>
        public static void SetChartStudyContent(string name, string xml)
        {
            putValue("Workspace.Content." + name, xml);
        }

        public static string GetChartStudyContent(string name)
        {
            return getValue<string>("Workspace.Content." + name, null);
        }

        #endregion

        #region common
        private static void putValue<T>(string key, T value)
        {
            // Writes straight to storage through its indexer. A null storage throws here, unlike
            // in the getters.
            storage[key] = value;
        }

        private static T getValue<T>(string key, T defaultValue)
        {
            object value;
            if (tryGetValue(key, out value))
            {
                // The stored object is cast straight to T, so a value saved under the same key
                // with another type throws InvalidCastException here.
                return (T)value;
            }

            return defaultValue;
        }

        private static bool tryGetValue(string key, out object value)
        {
            // Any exception from the store, including one from a null storage, is swallowed and
            // treated as a missing key, so the getters return their defaults.
            try
            {
                return storage.TryGetValue(key, out value);
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
        }

        #endregion

        static bool loaded = false;

        public static void Save()
        {
            // The key-value store is saved before the binary mirror is built.
            storage.Save();
            FlatBufferBuilder fbs = new FlatBufferBuilder(1024 * 10);

            // Fields are added in the exact reverse of the order Load reads them. Keep both lists
            // aligned when adding or moving a field.
            fbs.CreateByteString(Language);
            fbs.CreateByteString(IPURL);
            fbs.CreateByteString(UpdateURL);
            fbs.CreateString(IPS);
            fbs.CreateByteString(UserName);
            // The password is written only when saving credentials is enabled; otherwise an empty
            // string takes its place.
            fbs.CreateByteString(IsSaveCredentials ? Password : "");
            fbs.CreateString(Favorite);
            fbs.CreateByteString(Title);
            fbs.CreateByteString(Company);
            fbs.CreateByteString(Tel);

            fbs.PutUshort(AlertedProtocolVersion);
            fbs.PutBool(ShowUpdate);

            fbs.PutBool(IsSaveCredentials);

            fbs.PutBool(IsAutoLogin);
            // Format version 2 is added last and read first by Load. A version above 1 tells Load
            // that the language string is present.
            fbs.PutInt(2);

            fbs.Finish0();
            FileUtils.file.SaveToFile("sky1.dat", fbs.SizedByteArray());
        }

        public static void LoadFormula()
        {
            // The formula file is resolved to an absolute path. Nothing is loaded when
            // FileUtils.formula is null; otherwise formulaFile is filled by reference.
            string path = FileUtils.file.GetAbsolutePath("formula.dat");
            if (FileUtils.formula != null)
            {
                FileUtils.formula.LoadFormula(path, ref formulaFile);
            }
        }

        public static void Load()
        {
            // A null buffer returns early and leaves every setting untouched.
            var buf = FileUtils.file.LoadFromFile("sky1.dat");
            if (buf == null)
                return;
            // Any read failure ends Load silently, and fields assigned before the failure keep
            // their new values.
            try
            {
                FlatBufferReader br = new FlatBufferReader(new ByteBuffer(buf), 0, buf.Length);

                int v = br.GetInt();
                // A version below 1 is rejected before any field is read.
                if (v < 1)
                    return;

                IsAutoLogin = br.GetByte() != 0;
                IsSaveCredentials = br.GetByte() != 0;
                ShowUpdate = br.GetByte() != 0;

                // The stored protocol version is raised to at least 3: a stored 2 yields 3, and a
                // stored 5 stays 5.
                AlertedProtocolVersion = Math.Max((ushort)3, br.GetUshort());

                Tel = br.GetByteString();
                Company = br.GetByteString();
                string title = br.GetByteString();
                // A title already in storage wins over the one in the file.
                if (string.IsNullOrEmpty(Title))
                    Title = title;
                
                Favorite = br.GetString();

                Password = br.GetByteString();
                UserName = br.GetByteString();

                IPS = br.GetString();

                UpdateURL = br.GetByteString();
                IPURL = br.GetByteString();

                // Only version 2 and later files carry the language. When a language is already
                // set and differs, it is kept and LanguageChanged is raised. When none is set, the
                // file's value is adopted.
                if (v > 1)
                {
                    var lang = br.GetByteString();
                    if (!string.IsNullOrEmpty(Language))
                    {
                        if (Language != lang)
                        {
                            LanguageChanged = true;
                        }
                    }
                    else
                    {
                        Language = lang;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
