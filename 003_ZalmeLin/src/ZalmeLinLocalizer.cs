/*
 * Localizes the app's display strings from embedded resource tables. A static constructor installs
 * a resource-backed localizer as the global active one. UpdateString then copies each translated
 * string into its static field on StockItemBase, keeping the existing text when the lookup comes
 * back empty. ZalmeLinResLocalizer chooses the Chinese or the default resource set from the
 * current culture's language, and it is given a plain ZalmeLinLocalizer as fallback, whose own
 * string table is left empty. App.SetCulture calls ResetCache and then UpdateString, so the active
 * localizer is reset before the fields are refilled.
 */
using System;
using ZalmeLin.Chart.Pages.Models;
using DevExpress.Utils.Localization;
using DevExpress.Utils.Localization.Internal;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin;
using Base.Context;

namespace ZalmeLin
{
    class ZalmeLinLocalizer : XtraLocalizer<ZalmeLinStringId>
    {
        static ZalmeLinLocalizer()
        {
			// This runs once before the first call to any static method of this class, such as
			// ResetCache from App.SetCulture, so the active provider exists before those methods
			// read Active.
			XtraLocalizer<ZalmeLinStringId>.SetActiveLocalizerProvider(new GlobalActiveLocalizerProvider<ZalmeLinStringId>(CreateDefaultLocalizer()));
        }

		/// <summary>
		/// The ref parameter lets one helper overwrite any static string field in place; the
		/// caller's current value acts as the default.
		/// </summary>
		static void LocalizeString(ref string Str, ZalmeLinStringId id)
		{
			string tempstr = XtraLocalizer<ZalmeLinStringId>.Active.GetLocalizedString(id);
			// An empty lookup leaves the field untouched. For example, if OpenString has no
			// resource entry and the result is "", StockItemBase.openString keeps its existing
			// text.
			if (tempstr.Length > 0) {
				Str = tempstr;
			}
		}

		/// <summary>
		/// Each line pairs one StockItemBase field with one string id, and the lines are
		/// independent of each other. A new label needs its own field, id and line here before it
		/// follows the language switch.
		/// </summary>
		public static void UpdateString ()
		{
			LocalizeString(ref StockItemBase.openString, ZalmeLinStringId.OpenString);
			LocalizeString(ref StockItemBase.highString, ZalmeLinStringId.HighString);
			LocalizeString(ref StockItemBase.lowString, ZalmeLinStringId.LowString);
			LocalizeString(ref StockItemBase.closeString, ZalmeLinStringId.CloseString);
			LocalizeString(ref StockItemBase.volumnString, ZalmeLinStringId.VolumeString);
			LocalizeString(ref StockItemBase.amountString, ZalmeLinStringId.AmountString);
			LocalizeString(ref StockItemBase.bidString, ZalmeLinStringId.BidString);
			LocalizeString(ref StockItemBase.askString, ZalmeLinStringId.AskString);
			LocalizeString(ref StockItemBase.timeString, ZalmeLinStringId.TimeString);
			LocalizeString(ref StockItemBase.priceString, ZalmeLinStringId.PriceString);
			LocalizeString(ref StockItemBase.volString, ZalmeLinStringId.VolString);
			LocalizeString(ref StockItemBase.Tick, ZalmeLinStringId.TickString);
			LocalizeString(ref StockItemBase.Min, ZalmeLinStringId.MinString);
			LocalizeString(ref StockItemBase.Minutes, ZalmeLinStringId.MinutesString);
			LocalizeString(ref StockItemBase.Day, ZalmeLinStringId.DayString);
            LocalizeString(ref StockItemBase.Week, ZalmeLinStringId.WeekString);
			LocalizeString(ref StockItemBase.Month, ZalmeLinStringId.MonthString);
			LocalizeString(ref StockItemBase.Year, ZalmeLinStringId.YearString);
			LocalizeString(ref StockItemBase.periodTitle, ZalmeLinStringId.Period);
			LocalizeString(ref StockItemBase.indicatorTitle, ZalmeLinStringId.Indicator);
			LocalizeString(ref StockItemBase.symbolTitle, ZalmeLinStringId.Symbol);
			LocalizeString(ref StockItemBase.marketTitle, ZalmeLinStringId.Market);
			LocalizeString(ref StockItemBase.loginString, ZalmeLinStringId.Login);
			LocalizeString(ref StockItemBase.autoLoginString, ZalmeLinStringId.AutoLogin);
            LocalizeString(ref StockItemBase.savePassword, ZalmeLinStringId.SavePassword);
			LocalizeString(ref StockItemBase.Title, ZalmeLinStringId.Title);
			LocalizeString(ref StockItemBase.OK, ZalmeLinStringId.OK);
			LocalizeString(ref StockItemBase.Cancel, ZalmeLinStringId.Cancel);
			LocalizeString(ref StockItemBase.messageTitle, ZalmeLinStringId.Message);
			LocalizeString(ref StockItemBase.NetworkError, ZalmeLinStringId.NetworkError);
			LocalizeString(ref StockItemBase.NetworkDisconnected, ZalmeLinStringId.NetworkDisconnected);
            LocalizeString(ref StockItemBase.addToSelf, ZalmeLinStringId.QuoteOptionalAdd);
            LocalizeString(ref StockItemBase.deleteFromSelf, ZalmeLinStringId.QuoteOptionalRemove);
			LocalizeString(ref StockItemBase.ChartCommandList, ZalmeLinStringId.ChartCommandList);
			LocalizeString (ref StockItemBase.indicator, ZalmeLinStringId.IndicatorButtonString);
			LocalizeString (ref StockItemBase.setup, ZalmeLinStringId.SetupButtonString);
			LocalizeString (ref StockItemBase.period, ZalmeLinStringId.PeriodButtonString);
			LocalizeString (ref StockItemBase.market, ZalmeLinStringId.MarketButtonString);
			LocalizeString (ref StockItemBase.symbol, ZalmeLinStringId.SymbolButtonString);
			LocalizeString (ref StockItemBase.Favorites, ZalmeLinStringId.Favorites);
			LocalizeString (ref StockItemBase.ClearFavorites, ZalmeLinStringId.ClearFavorites);
			LocalizeString (ref StockItemBase.Detail, ZalmeLinStringId.Detail);
			LocalizeString (ref StockItemBase.BidAsk, ZalmeLinStringId.BidAsk);
			LocalizeString(ref StockItemBase.Day1, ZalmeLinStringId.Day1);
			LocalizeString(ref StockItemBase.News, ZalmeLinStringId.News);
			LocalizeString(ref StockItemBase.Minutes1, ZalmeLinStringId.Minutes1);
			LocalizeString(ref StockItemBase.HomePage, ZalmeLinStringId.HomePage);
			LocalizeString(ref StockItemBase.Quote, ZalmeLinStringId.Quote);
			LocalizeString(ref StockItemBase.Chart, ZalmeLinStringId.Chart);
			LocalizeString(ref StockItemBase.MoveUp, ZalmeLinStringId.MoveUp);
			LocalizeString(ref StockItemBase.MoveDown, ZalmeLinStringId.MoveDown);
			LocalizeString(ref StockItemBase.UserPassEmpty, ZalmeLinStringId.UserPassEmpty);
			LocalizeString(ref StockItemBase.LoginMessage, ZalmeLinStringId.LoginMessage);
			LocalizeString(ref StockItemBase.PublicNotice, ZalmeLinStringId.PublicNotice);
			LocalizeString(ref StockItemBase.UserName, ZalmeLinStringId.UserName);
			LocalizeString(ref StockItemBase.Password, ZalmeLinStringId.Password);
			LocalizeString(ref StockItemBase.SystemInfo, ZalmeLinStringId.SystemInfo);
			LocalizeString(ref StockItemBase.Version, ZalmeLinStringId.Version);
			LocalizeString(ref StockItemBase.IP, ZalmeLinStringId.IP);
			LocalizeString(ref StockItemBase.IPReal, ZalmeLinStringId.IPReal);
			LocalizeString(ref StockItemBase.Port, ZalmeLinStringId.Port);
			LocalizeString(ref StockItemBase.StockCount, ZalmeLinStringId.StockCount);
			LocalizeString(ref StockItemBase.BlockCount, ZalmeLinStringId.BlockCount);
			LocalizeString(ref StockItemBase.ProtoVer, ZalmeLinStringId.ProtoVer);
			LocalizeString(ref StockItemBase.AppUpdated, ZalmeLinStringId.AppUpdated);
			LocalizeString(ref StockItemBase.Update, ZalmeLinStringId.Update);
			LocalizeString(ref StockItemBase.SocketDataError, ZalmeLinStringId.SocketDataError);
			LocalizeString(ref StockItemBase.ScreenOn, ZalmeLinStringId.ScreenOn);
			LocalizeString(ref StockItemBase.NoPublicNotice, ZalmeLinStringId.NoPublicNotice);
			LocalizeString(ref StockItemBase.symbolTitleChart, ZalmeLinStringId.SymbolChart);
        }

		/// <summary>
		/// Each field's numeric ID is cast to a string ID, so field IDs must match ZalmeLinStringId
		/// values or their names stay unchanged.
		/// </summary>
		public static void UpdateFieldName()
		{
			foreach (var ff in ZalmeLin.Chart.Main.Globals.FieldList.Values)
			{
                // ff.Name can be passed by ref because Name is a field on a reference type, even
                // though the foreach variable itself can't be reassigned.
                LocalizeString(ref ff.Name, (ZalmeLinStringId)ff.ID);
            }

			foreach (var ss in ZalmeLin.Chart.Main.Globals.VarIDDict.Values)
			{
            }
		}
        /// <summary>
        /// This adds no entries, so the plain localizer used as fallback carries no strings of its
        /// own.
        /// </summary>
        protected override void PopulateStringTable()
        {
        }

        public override XtraLocalizer<ZalmeLinStringId> CreateResXLocalizer()
        {
            return new ZalmeLinResLocalizer();
        }

        /// <summary>
        /// Static twin of CreateResXLocalizer, needed because the static constructor has no
        /// instance to call the override on; both return a new resource-backed localizer.
        /// </summary>
        public static XtraLocalizer<ZalmeLinStringId> CreateDefaultLocalizer()
        {
            return new ZalmeLinResLocalizer();
        }

		public static void ResetCache()
		{
			// Active is the localizer installed by the static constructor, unless another provider
			// replaced it.
			Active.Reset ();
		}

    }

    /// <summary>
    /// Looks strings up in embedded .resx resources, with a plain ZalmeLinLocalizer behind it.
    /// </summary>
    class ZalmeLinResLocalizer : XtraResXLocalizer<ZalmeLinStringId>
    {
        /// <summary>
        /// The base gets a plain ZalmeLinLocalizer as the fallback for ids with no resource entry.
        /// </summary>
        public ZalmeLinResLocalizer() :
            base(new ZalmeLinLocalizer())
        {            
        }

        protected override ResourceManager CreateResourceManagerCore()
        {
			// This reads CultureInfo.CurrentCulture, not the UI culture, at the moment of the
			// call. For example, zh-TW gives "zh" and the zh table, while fr-FR gets the default
			// table.
			if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "zh")
			{
				return new ResourceManager("ZalmeLin.Localization.zh.LocalizationPageRes", typeof (ZalmeLinResLocalizer).GetTypeInfo ().Assembly);
			}
			else
			{
				// Default to English
				return new ResourceManager("ZalmeLin.Localization.LocalizationPageRes", typeof (ZalmeLinResLocalizer).GetTypeInfo ().Assembly);
			}
            
        }

    }
}
