/*
 * Abstract base page that gives derived pages shared dialog, navigation and URL helpers. Alerts
 * take their captions from StockItemBase. OpenPage and ClosePage push and pop on the page's own
 * Navigation, using the animation flags in Context.Settings. Static helpers choose the start page
 * (the login page when the login-first setting is on, otherwise the quote page) and the quote page
 * variant for each platform. GetUrl and Navigate fill URL templates from the current stock item
 * and show the result in the shared web page.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Main;
using Base;
using OxyPlot;
using OxyPlot.Xamarin.Forms;

namespace ZalmeLin.Pages
{
    abstract class BaseContentPage : ContentPage
    {
        public static void SetTitle(Page p, string t)
        {
            p.Title = t;
        }
        public BaseContentPage()
        {
        }

        public Task<bool> AcceptMessage(string text)
        {
            return DisplayAlert(StockItemBase.messageTitle, text, StockItemBase.OK, StockItemBase.Cancel);
        }

        public void ShowMessage(string text)
        {
            DisplayAlert(StockItemBase.messageTitle, text, StockItemBase.OK);
        }

        public async void OpenPage(Page p)
        {
            // Nothing is pushed when p is already on top of the stack, so repeated calls do not
            // stack the same page twice.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].Equals(p))
            {
                return;
            }

            await Navigation.PushAsync(p, Context.Settings.PageAnimating);
        }
        public async void ClosePage()
        {
            await Navigation.PopAsync(Context.Settings.PagePopAnimating);
        }

        public void SetTitle(string title)
        {
            SetTitle(this, title);
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        public static string LoadPageIcon(string resourceName)
        {
            // Only the third platform argument carries the resource name; the iOS and Android
            // arguments are null.
            return Device.OnPlatform<FileImageSource>(
                null,
                null,
                resourceName);
        }

        public static string LoadToolbarIcon(string resourceName)
        {
            return resourceName;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public static Page GetStartPage()
        {
            return Context.Settings.isLoginFirst ? LoginPage.current : GetMainPage();
        }

        internal static SkyGridPage GetQuotePage()
        {
            if (Device.OS == TargetPlatform.Windows && Device.Idiom != TargetIdiom.TV)
            {
                return SkyGridPageEx.Current;
            }
            return SkyGridPage.Current;
        }


        public static Page GetMainPage()
        {
            return GetQuotePage();    
        }


        /// <summary>
        /// Each placeholder is replaced at every occurrence. For example,
        /// "q?m=[market]&amp;c=[code]" gets the current item's MarketString and Code in those
        /// places. [time] becomes the local time of day as TimeSpan text, such as
        /// "09:30:00.1234567".
        /// </summary>
        protected string GetUrl(string r)
        {
            var item = StockItemBase.Now;
            if (r.IndexOf("[market]") >= 0)
            {
                r = r.Replace("[market]", item.MarketString);
            }
            if (r.IndexOf("[code]") >= 0)
            {
                r = r.Replace("[code]", item.Code);
            }
            if (r.IndexOf("[codeEx]") >= 0)
            {
                r = r.Replace("[codeEx]", item.CodeAll);
            }

            if (r.IndexOf("[time]") >= 0)
            {
                r = r.Replace("[time]", DateTime.Now.TimeOfDay.ToString());
            }

            return r;
        }

        protected void Navigate(UrlPages url, int index=1)
        {

            WebPage.current.SetSource2(url, index);
            OpenPage(WebPage.current);
        }
    }
}
