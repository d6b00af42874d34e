/*
 * Reads a settings XML stream and copies attributes of the IP, APP, LOGIN, CMD0 and CMD1 elements
 * into Settings properties and the Globals command lists. The reader walks every node from the
 * root in document order, and it acts only on element nodes. Within those elements, a missing or
 * empty attribute mostly leaves the current setting alone. The Settings setters persist each
 * value, so parsing both updates and stores the configuration.
 */
using System;
using System.IO;
using System.Xml;
using Base.Util;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;

namespace Base.Context
{
    static class SettingParser
    {
        internal static void Parse(Stream stream, bool isLocal)
        {
            // These flags live for one Parse call. The first CMD0 or CMD1 element in a stream
            // clears its list and later ones append, so a stream with such elements replaces the
            // list and a stream without them leaves it untouched.
            bool isFirstCMD0 = false;
            bool isFirstCMD1 = false;
            XmlReader reader = XmlReader.Create(stream);
            // MoveToContent skips the declaration and leading whitespace, so the first pass of the
            // loop sees the root element. The do-while then handles the current node before each
            // Read.
            reader.MoveToContent();
            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (ParsingUtility.IsNode("IP", reader))
                        {
                            // When parsing defaults (isLocal true) and an IP is already stored,
                            // the whole IP element is skipped, so the stored server address is not
                            // reset.
                            if (isLocal && !string.IsNullOrEmpty(Settings.IPS)) break;

                            var p = reader["IPURL"];
                            // IPURL is taken only when it is longer than five characters.
                            if ((p != null) && (p.Length > 5))
                            {
                                Settings.IPURL = p;
                            }

                            p = reader["IP"];
                            if (!string.IsNullOrEmpty(p))
                            {
                                Settings.IPS = p;
                            }

                            p = reader["PORT"];
                            if (!string.IsNullOrEmpty(p))
                            {
                                // The raw PORT text is stored first. The numeric Port changes only
                                // when the text parses and lies in 1..65535: "8810" sets Port to
                                // 8810, "70000" keeps the old Port, and "abc" throws inside
                                // Convert and is ignored.
                                Settings.PORTS = p;
                                try
                                {
                                    var r = Convert.ToInt32(Settings.PORTS);
                                    if (r > 0 && r < 65536)
                                    {
                                        Settings.Port = r;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (ParsingUtility.IsNode("APP", reader))
                        {
                            // An existing favourites value wins; MY fills it only when it is
                            // empty.
                            if (string.IsNullOrEmpty(Settings.Favorite))
                            {
                                string str = reader["MY"];
                                if (!string.IsNullOrEmpty(str))
                                {
                                    Settings.Favorite = str;
                                }
                            }

                            string value = reader["TITLE"];
                            if (!string.IsNullOrEmpty(value))
                            {
                                Settings.Title = value;
                            }

                            value = reader["HOMEPAGE"];
                            if (!string.IsNullOrEmpty(value))
                            {
                                Settings.HomePage = value;
                            }

                            value = reader["COMPANY"];
                            if (!string.IsNullOrEmpty(value))
                            {
                                Settings.Company = value;
                            }

                            value = reader["TEL"];
                            if (!string.IsNullOrEmpty(value))
                            {
                                Settings.Tel = value;
                            }

                            value = reader["NEWS"];
                            if (!string.IsNullOrEmpty(value))
                            {
                                Settings.NewsPage = value;
                            }

                            value = reader["SHOW_UPDATE"];
                            if (!string.IsNullOrEmpty(value))
                            {
                                // Any non-zero integer means true. Unlike PORT, a non-numeric
                                // value here is not caught and ends the parse with an exception.
                                Settings.ShowUpdate = Convert.ToInt32(value) != 0;
                            }
                            // The update link comes from the attribute named for the current
                            // platform.
                            switch (StockItemBase.OS)
                            {
                                case TargetPlatformSky.iOS:
                                    value = reader["IOS"];
                                    break;
                                case TargetPlatformSky.Android:
                                    value = reader["ANDROID"];
                                    break;
                                case TargetPlatformSky.WinPhone:
                                    value = reader["WINPHONE"];
                                    break;
                            }
                            if (!string.IsNullOrEmpty(value))
                            {
                                Settings.UpdateURL = value;
                            }

                            // The page globals are refreshed from Settings, so they receive the
                            // stored values even when this element lacked HOMEPAGE or NEWS.
                            Globals.HomePage.URL = Settings.HomePage;
                            Globals.NewsPage.URL = Settings.NewsPage;
                        }
                        else if (ParsingUtility.IsNode("LOGIN", reader))
                        {
                            // Credentials from the file apply only when no user name is stored
                            // yet. USER and PASSWORD are assigned even when absent, in which case
                            // they are null.
                            if (string.IsNullOrEmpty(Settings.UserName))
                            {
                                Settings.UserName = reader["USER"];
                                Settings.Password = reader["PASSWORD"];

                                string value = reader["SAVE"];
                                if (!string.IsNullOrEmpty(value))
                                {
                                    Settings.IsSaveCredentials = Convert.ToInt32(value) != 0;
                                }

                                value = reader["AUTO_LOGIN"];
                                if (!string.IsNullOrEmpty(value))
                                {
                                    Settings.IsAutoLogin = Convert.ToInt32(value) != 0;
                                }
                            }
                        }
                        else if (ParsingUtility.IsNode("CMD0", reader))
                        {
                            if (!isFirstCMD0)
                            {
                                isFirstCMD0 = true;
                                Globals.CommandList[0].Clear();
                            }

                            // Each CMD0 element adds one page built from its NAME and URL.
                            var page = new UrlPages { Name = reader["NAME"], URL = reader["URL"] };
                            Globals.CommandList[0].Add(page);
                        }
                        else if (ParsingUtility.IsNode("CMD1", reader))
                        {
                            if (!isFirstCMD1)
                            {
                                isFirstCMD1 = true;
                                Globals.CommandList[1].Clear();
                            }

                            // CMD1 entries also carry the MARKET attribute.
                            var page = new UrlPages { Name = reader["NAME"], URL = reader["URL"], Markets = reader["MARKET"] };
                            Globals.CommandList[1].Add(page);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        break;
                }
            }
            while (reader.Read());
        }
    }
}
