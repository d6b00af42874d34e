/*
 * Shows Globals.BlockList in a command list on one shared page; the source is bound in Startup and
 * cleared in End, and a tap closes the page when it is on top.
 */
using System;
using Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Main;

namespace ZalmeLin.Pages
{
    class MarketSelectPage : BaseContentPage,IPage
    {
        static public MarketSelectPage Current;
        public ListView list;
        static MarketSelectPage() { Current = new MarketSelectPage(); }
        public MarketSelectPage()
        {
            list=new CommandListView(){ VerticalOptions = LayoutOptions.FillAndExpand };
            Content = list;
            Title = StockItemBase.marketTitle;
            Icon = (FileImageSource)LoadPageIcon("icon_description.png");
            list.ItemTapped += List_ItemTapped;
        }
        void List_ItemTapped(object sender,ItemTappedEventArgs e)
        {
            // Closes only when this page is the top of the navigation stack; otherwise the tap
            // does nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].Equals(this))
            {
                ClosePage();
            }
        }
        public void Startup()
        {
          list.ItemsSource = Globals.BlockList;
        }
        public void End()
        {
          list.ItemsSource = null;
        }
    }
}
