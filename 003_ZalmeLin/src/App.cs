/*
 * Starts the app. It picks a light or dark chart theme by platform, points shared storage at
 * Application.Properties, sets static platform flags on StockItemBase and chooses Chinese or US
 * English for cultures and grid resources. It then shows the start page inside a NavigationPage.
 * The culture is set before the main page is created, so the labels refreshed by
 * ZalmeLinLocalizer.UpdateString are already localized when the start page is built. Navigation
 * events start and end pages that implement IPage, and sleep and resume pause and restart the
 * socket hub.
 */
using System;
using Xamarin.Forms;
using Base.Context;
using System.Reflection;
using ZalmeLin.Chart.Pages.Models;
using OxyPlot;
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Mobile.Core;
using ZalmeLin.Pages;
using System.Globalization;
using ZalmeLin.Common;
using Base.Services.Socket;

namespace ZalmeLin {
	public class App : Xamarin.Forms.Application {
		public App () {
            if (Device.OS == Xamarin.Forms.TargetPlatform.iOS || (Device.OS == Xamarin.Forms.TargetPlatform.Windows && Device.Idiom == TargetIdiom.Desktop))
            {
                OxyTheme.InitLight();
            }
            else
            {
                OxyTheme.InitDark();
            }
            CultureInfo cul = CultureInfo.CurrentCulture;
			string lang = cul.TwoLetterISOLanguageName;

			var currentAssembly = typeof(App).GetTypeInfo().Assembly;

            // From here on, storage writes land in Application.Properties, and
            // WindowsStoreStorage.Save persists them; this must be assigned before anything uses
            // that storage.
            Base.Context.Storage.WindowsStoreStorage.Dict = Properties;
            AppContext.Initialize(GlobalContext);
			
			// An enum-to-enum cast keeps only the numeric value, so TargetPlatformSky members must
			// line up numerically with TargetPlatform.
			StockItemBase.OS = (TargetPlatformSky)Device.OS;
            StockItemBase.isPhone = Device.Idiom == TargetIdiom.Phone;
			StockItemBase.IsMicrosoft = (Device.OS == Xamarin.Forms.TargetPlatform.WinPhone || Device.OS == Xamarin.Forms.TargetPlatform.Windows);
			StockItemBase.UseSoftKeyboard = StockItemBase.isPhone && !(Device.OS == Xamarin.Forms.TargetPlatform.WinPhone);

            Settings.Language = lang;
			// Any Chinese variant, zh-CN or zh-TW alike, keeps the device culture; every other
			// language is forced to en-US and uses the default grid resource table.
			if (lang == "zh")
			{
				StockItemBase.IsEnglish = false;
                this.SetCulture(cul);
                GridLocalizer.SetResource("ZalmeLin.Localization.zh.GridLocalizationRes", currentAssembly);
			}
			else
			{
				this.SetCulture(new CultureInfo("en-US"));
                GridLocalizer.SetResource("ZalmeLin.Localization.GridLocalizationRes", currentAssembly);
			}
            CreateMainWin();
		}

		private void CreateMainWin()
		{
			CreateMain();
		}

        public bool OnMainPage()
        {
            // True when the page on top of the navigation stack is the main page; MainPage is the
            // NavigationPage built in CreateMain, so the cast holds after construction.
            return BaseContentPage.GetMainPage().Equals((MainPage as NavigationPage).CurrentPage);
        }

        private void CreateMain()
        {
            StockItemBase.isMasterDetail = false;
            Settings.isLoginFirst = true;
            var homePage = BaseContentPage.GetStartPage();
            var navPage = new NavigationPage(homePage);
            // Pushed pages get Startup and popped pages get End, but only when they implement
            // IPage.
            navPage.Popped += Page_Popped;
            navPage.Pushed += Page_Pushed;
            this.MainPage = navPage;
        }

	    void Page_Pushed(object sender, NavigationEventArgs e)
	    {
	        var m = e.Page as IPage;
	        if (m != null) m.Startup();
	    }

	    void Page_Popped(object sender, NavigationEventArgs e)
	    {
	        var m = e.Page as IPage;
	        if (m != null) m.End();
	    }

        #region APP Base Code

        protected override void OnStart()
		{
			// Handle when your app starts
		}

		protected override void OnSleep()
		{
			// Keep-screen-on is released only when the user setting enabled it, and OnResume turns
			// it back on under the same test.
			if (Settings.ScreenOn && FileUtils.screen != null)
			{
				FileUtils.screen.KeepScreenOn(false);
			}
            Settings.isSleeping = true;
            SocketHub.Sleep();
		}

		protected override void OnResume()
		{
			if (Settings.ScreenOn && FileUtils.screen != null)
			{
				FileUtils.screen.KeepScreenOn(Settings.ScreenOn);
			}
            Settings.isSleeping = false;
            SocketHub.Resume();
        }

        #endregion

        void SetCulture(CultureInfo culture)
        {
            // Without a globalization service the method returns before touching the culture or
            // the localizer caches, so strings stay in their current language.
            IGlobalizationService svc = GlobalServices.Instance.GetService<IGlobalizationService>();
            if (svc == null)
                return;
            if (culture == null)
                culture = svc.CurrentOSCulture;
            svc.CurrentCulture = culture;
            svc.CurrentUICulture = culture;

			GridLocalizer.ResetCache();
            ZalmeLinLocalizer.ResetCache();
			ZalmeLinLocalizer.UpdateString();
        }

		public static Dictionary<string, object> GlobalContext = new Dictionary<string, object>();
	}
}
