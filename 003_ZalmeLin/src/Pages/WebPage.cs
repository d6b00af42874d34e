/*
 * Two web page classes built on WebPageBase, each reached through a static instance. WebPage
 * builds its toolbar from Globals.CommandList for its page index and the current exchange, showing
 * some short-named links as buttons and keeping the rest for a popup menu; picking any entry
 * reloads the page through SetSource2 and resets the title. HtmlPage shows the first URL it is
 * given and queues later ones, playing them in order through a toolbar item or the back button.
 * Leaving HtmlPage clears Url, so its next call loads directly instead of queueing.
 */
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;


namespace ZalmeLin.Pages
{
    //一般页面
    class WebPage : WebPageBase
    {
        /// <summary>
        /// Shared instance, created when the class is first used.
        /// </summary>
        public static WebPage current = new WebPage();

        /// <summary>
        /// Starts at -1 until the constructor sets 0; it selects which Globals.CommandList entry
        /// supplies the toolbar links.
        /// </summary>
        protected int PageIndex = -1;

        private List<UrlPages> URLList = new List<UrlPages>();

        public WebPage()
        {
            PageIndex = 0;
            PopupUrlMenuItem = new ToolbarItem(StockItemBase.HomePage, LoadToolbarIcon("icon_menu.png"), Web_Clicked);
            // Popup picks go through OnCommand, the same path as the direct toolbar buttons.
            ItemTappedHandler += OnCommand;
        }

        /// <summary>
        /// 设置网址。
        /// </summary>
        /// <param name="url"></param>
        /// <param name="Index"></param>
        public void SetSource2(UrlPages url, int Index)
        {
            base.SetSource2(url, false);
            // On iOS the toolbar is not rebuilt here; only the index is stored and
            // UpdateCommandList is called, skipping the unchanged-state check below.
            if (Device.OS == TargetPlatform.iOS)
            {//ios
                PageIndex = Index;
                UpdateCommandList();
                return;
            }

            // Nothing is rebuilt when both the exchange and the index are unchanged, so reloading
            // keeps the current toolbar.
            if (Market == StockItemBase.Now.exchange && PageIndex == Index) return;

            PageIndex = Index;
            Market = StockItemBase.Now.exchange;
            ToolbarItems.Clear();
            URLList.Clear();
            if (PageIndex == 1)
            {//评论或新闻
                string ms = StockItemBase.Now.MarketString;
                foreach (var o in Globals.CommandList[PageIndex])
                {
                    if (o.MatchItem(StockItemBase.Now, ms)) URLList.Add(o);
                }
                // Example: with six matches whose first three names have 2, 3 and 6 characters,
                // the loop adds two buttons, stops at i = 2, and removes those two, leaving four
                // links for the popup. With four or fewer matches, every match becomes a button
                // and no popup item is added.
                if (URLList.Count > 4)
                {
                    int i;
                    for (i = 0; i < 3; i++)
                    {
                        var u = URLList[i];
                        if (URLList[i].Name.Length > 4) break;
                        ToolbarItems.Add(new ToolbarItem(URLList[i].Name, null, () => OnCommand(this, u)));
                    }
                    URLList.RemoveRange(0, i);
                    ToolbarItems.Add(PopupUrlMenuItem);
                }
                else
                {
                    for (int i = 0; i < URLList.Count; i++)
                    {
                        var u = URLList[i];
                        ToolbarItems.Add(new ToolbarItem(URLList[i].Name, null, () => OnCommand(this, u)));
                    }
                }
            }
            else
            {
                // For other indexes all commands sit behind the single menu button, none as direct
                // buttons.
                if (Globals.CommandList[PageIndex].Count > 0)
                {
                    ToolbarItems.Add(PopupUrlMenuItem);
                    URLList.AddRange(Globals.CommandList[PageIndex]);
                }
            }
        }

        protected override void ResetTitle()
        {
            string title;
            // Index 0 and phones show only the link name; otherwise the stock name is put in
            // front.
            if (PageIndex == 0 || StockItemBase.isPhone)
            {
                title = Url.Name;
            }
            else
            {
                title = StockItemBase.Now.Name + "-" + Url.Name;
            }
            if (Device.OS == TargetPlatform.Android)
            {
                if (StockItemBase.LoginOK)
                {
                    // On Android the previous page's back-button title is prefixed after login,
                    // the settings title before it.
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

        protected void Web_Clicked()
        {
            if (URLList.Count > 0)
            {
                PopupItemSource(URLList);
            }
        }

        public void OnCommand(object sender, object a)
        {
            var o = a as UrlPages;
            if (o != null)
            {
                var s = o.Name;
                // Passing the current PageIndex means that, off iOS, the toolbar is rebuilt only
                // if the exchange has changed.
                SetSource2(o, PageIndex);
                ResetTitle();
            }
        }

        protected override bool hasCommandList()
        {
            return Device.OS == TargetPlatform.iOS && PageIndex == 1 && hasUrlCommand();
        }
    }
    //html显示页面包括搜狐新闻
    class HtmlPage : WebPageBase
    {
        public static HtmlPage Current = new HtmlPage();

        HtmlPage()
        {
        }

        private List<UrlPages> URLList = new List<UrlPages>();

        /// <summary>
        /// 设置网址。
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isContent"></param>
        public void SetSource2(UrlPages url, bool isContent)
        {
            // With no page shown the URL loads at once; otherwise it is queued.
            if (Url == null)
            {
                base.SetSource2(url, isContent);
                return;
            }
            // The toolbar item is added only when the queue goes from empty to its first entry.
            if (URLList.Count == 0)
            {
                ToolbarItems.Add(new ToolbarItem("下一条", null, OnCommand));
            }
            URLList.Add(url);
        }

        void OnCommand()
        {
            if (URLList.Count > 0)
            {
                // Oldest queued URL loads first; the toolbar item is removed once the queue
                // empties.
                base.SetSource2(URLList[0], true);
                URLList.RemoveAt(0);
                if (URLList.Count == 0)
                {
                    ToolbarItems.Clear();
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Back steps through queued pages before leaving the page.
            if (URLList.Count > 0)
            {
                OnCommand();
                return true;
            }
            return base.OnBackButtonPressed();
        }

        protected override void OnDisappearing()
        {
            Url = null;
            base.OnDisappearing();
        }

    }

    interface IItemSelect
    {
        bool isChart { get; }
        void Input_List_ItemTapped(object sender, object e);
    }
}
