/*
 * Page holding one web view that shows either an address or an inline HTML string. SetSource2
 * records the page entry and mode, expands URL placeholders for addresses through GetUrl, loads
 * the source, and rebuilds the title. On Android phones, size changes after the first layout
 * reload the current entry, except for the news page.
 */
using System;
using Xamarin.Forms;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using Base;

namespace ZalmeLin.Pages
{
	class WebPageBase : MenuPageEx
	{ 
        private WebView web;
        protected UrlPages Url;
        /// <summary>
        /// Remembers the mode of the last SetSource2 call so a size-change reload uses the same
        /// mode.
        /// </summary>
        bool thisIsContent;
		#region Constructors
        public WebPageBase():base(false)	
		{
            Grid grid = new Grid();
            this.web = new myWebView()
            {
            };
            grid.Children.Add(this.web);
            Content = grid;

            if (StockItemBase.isPhone && Device.OS == TargetPlatform.Android)
            {
                SizeChanged += WebPageBase_SizeChanged;
            }
		}

        /// <summary>
        /// The first size change with a positive width only sets LastLoaded; later size changes
        /// reload the page.
        /// </summary>
        void WebPageBase_SizeChanged(object sender, EventArgs e)
        {
            if (LastLoaded && Url != null && Url != Globals.NewsPage)
            {
                SetSource2(Url, thisIsContent);
            }

            if(Width > 0)
            {
                LastLoaded = true;   
            }
        }
        #endregion

        /// <summary>
        /// Returns the top page of the main page's stack, or the page below it when this page is on
        /// top. In that case the stack needs at least two pages.
        /// </summary>
        internal Page GetPrevPage()
        {
            var list = BaseContentPage.GetMainPage().Navigation.NavigationStack;
            var p = list[list.Count - 1];
            if (!p.Equals(this))
            {
                return p;
            }
            return list[list.Count - 2];
        }

        protected virtual void ResetTitle()
        {
            // On Android, the title is prefixed with the previous page's back-button title after
            // login, or with the app title before login.
            string title = Url.Name;
            if (Device.OS == TargetPlatform.Android)
            {
                if (StockItemBase.LoginOK)
                {
                    Title = NavigationPage.GetBackButtonTitle(GetPrevPage()) + "-" + title;
                }
                else
                {
                    Title = Context.Settings.Title + "-" + title;
                }
            }
            else
            {
                Title = title;
            }
           
        }

        public void SetSource2(UrlPages url, bool isContent)
        {
            thisIsContent = isContent;
            Url = url;
            var r = url.URL;
            if (!isContent)
            {
               r = GetUrl(r);
            }
            SetSource(r, isContent);

            ResetTitle();
        }

        private HtmlWebViewSource WebSource=new HtmlWebViewSource();
        private bool LastLoaded;

        public void SetSource(string source, bool isContent)
        {
            if (!isContent)
            {
                // On iOS, an address becomes the BaseUrl of the shared HTML source. Other
                // platforms assign the string directly as the Source. The same HtmlWebViewSource
                // object is reused for both modes.
                if (Device.OS == TargetPlatform.iOS)
                {
                    WebSource.BaseUrl = source;
                    web.Source = WebSource;
                }
                else
                {
                    web.Source = source;
                }
            }
            else
            {
                WebSource.Html = source;
                web.Source = WebSource;                
            }

        }
	}
}
