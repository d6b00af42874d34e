/*
 * Extends the menu page with search, news and command-menu toolbar items, and keeps the toolbar's
 * command entries in step with the market of StockItem.Now. UpdateCommandList acts only when the
 * exchange changes. It then swaps or inserts the menu item, or on Windows Phone rebuilds secondary
 * items from Globals.CommandList[1]. Tapping the menu item rebuilds CommandList from the entries
 * that match the current item and shows it in the popup list. Subclasses use hasCommandList and
 * AddCommandList to decide whether commands apply and what extra items follow.
 */
using OxyPlot;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Main;
using System.Collections.Generic;
using Xamarin;
using Xamarin.Forms;
using OxyPlot.Xamarin.Forms;

namespace ZalmeLin.Pages
{
  class MenuPageEx : MenuPage
  {
    protected int baseToolbarCount;
    protected int PrimeToolbarCount;
    protected ToolbarItem PopupUrlMenuItem;//menu
    protected ToolbarItem NewsItem;//news
    protected ToolbarItem SymbolItem;
    bool lastHasCommandList;
    public MenuPageEx(bool textSymbol)
    {
      // On phones the search item uses the page icon only when textSymbol is set; every other case
      // uses the toolbar icon.
      SymbolItem = new ToolbarItem(
        StockItem.symbol, StockItemBase.isPhone ? textSymbol ? LoadPageIcon("icon_search.png") : LoadToolbarIcon("icon_search.png") : LoadToolbarIcon("icon_search.png"), Symbol_Clicked, priority: 0);
      NewsItem = new ToolbarItem(StockItem.News,
        LoadPageIcon("icon_description.png"), News_Clicked);
      PopupUrlMenuItem = new ToolbarItem("+", LoadToolbarIcon("icon_menu.png"), PopupMenu_Clicked);
    }
    void News_Clicked()
    {
      // If the news URL is empty, the tap has no effect.
      if (Globals.NewsPage.URL.Length > 0)
        Navigate(Globals.NewsPage);
    }
    protected virtual bool hasCommandList()
    {
      return false;
    }
    protected bool hasUrlCommand()
    {
      StockItem stockItem = StockItem.Now;
      IList<UrlPages> list = Globals.CommandList[1];
      string market = stockItem.MarketString;
      // An empty market string means no entry can match, so the result is false.
      if (market.Length > 0)
      {
        for (int i = 0; i < list.Count; i++)
        {
          if (list[i].MatchItem(stockItem, market))
          {
            return true;
          }
        }
      }
      return false;
    }
    protected void UpdateCommandList()
    {
      var item = StockItem.Now;
      // Market starts at 255, so the first call goes ahead unless the exchange has that value.
      // Later calls for the same exchange do nothing.
      if (Market == item.exchange)
        return;
      Market = item.exchange;
      bool hasCommand = hasCommandList();
      if (Device.OS != TargetPlatform.WinPhone)
      {
        // lastHasCommandList makes the toolbar change only when the command state flips. Nothing
        // happens while baseToolbarCount is 0.
        if (hasCommand != lastHasCommandList && baseToolbarCount != 0)
        {
          lastHasCommandList = hasCommand;
          if (StockItemBase.isPhone && Width < Height)
          {
            // On a phone in portrait, one slot shows either the menu item or the news item.
            ToolbarItems[baseToolbarCount] = hasCommand ? PopupUrlMenuItem : NewsItem;
          }
          else
          {
            // Otherwise the news item stays in the slot, and the menu item is inserted or removed
            // just after it.
            ToolbarItems[baseToolbarCount] = NewsItem;
            if (hasCommand)
              ToolbarItems.Insert(baseToolbarCount + 1, PopupUrlMenuItem);
            else
              ToolbarItems.RemoveAt(baseToolbarCount + 1);
          }
        }
      }
      else
      {
        for (int i = PrimeToolbarCount; i < base.ToolbarItems.Count; i++)
        {
          if (base.ToolbarItems[i].StyleId == "command")
          {
            // Removes the unbroken run of items tagged "command" that starts at the first one
            // found, and stops if the list ends.
            while (base.ToolbarItems[i].StyleId == "command")
            {
              base.ToolbarItems.RemoveAt(i);
              if (base.ToolbarItems.Count == i)
                break;
            }
            break;
          }
        }
        if (hasCommand)
        {
          int pos = PrimeToolbarCount;
          foreach (var cmd in Globals.CommandList[1])
          {
            // Each lambda captures its own cmd, because a foreach variable is new on each
            // iteration.
            ToolbarItem item2 = new ToolbarItem(cmd.Name, null, () => OnCommandWin(this, cmd), ToolbarItemOrder.Secondary);
            item2.StyleId = "command";
            base.ToolbarItems.Insert(pos, item2);
            pos++;
          }
        }
        return;
      }
    }
    protected virtual void OnCommandWin(object sender, UrlPages page)
    {
      Navigate(page, 1);
    }
    void PopupMenu_Clicked()
    {
      RebuildCommandList();
      PopupItemSource(CommandList);
    }
    protected int baseCommandCount;
    protected List<CommandItem> CommandList = new List<CommandItem>();
    void RebuildCommandList()
    {
      // Keeps the first baseCommandCount fixed entries. For example, with 2 base entries and 5
      // present, it removes the last 3.
      CommandList.RemoveRange(baseCommandCount, CommandList.Count - baseCommandCount);
      StockItem stockItem = StockItem.Now;
      // With no current item name, only the fixed entries remain and AddCommandList is skipped.
      if (stockItem.Name == null)
        return;
      IList<UrlPages> list = Globals.CommandList[1];
      string market = stockItem.MarketString;
      if (market.Length > 0)
      {
        for (int i = 0; i < list.Count; i++)
        {
          if (list[i].MatchItem(stockItem, market))
          {
            CommandList.Add(new CommandItem(list[i].Name, list[i]));
          }
        }
      }
      AddCommandList();
    }
    protected virtual void AddCommandList()
    {
    }
    protected byte Market = 255;
    protected void Symbol_Clicked()
    {
      // The soft-keyboard page is started before it is opened, while the pad page is opened first
      // and then started.
      if (StockItemBase.UseSoftKeyboard)
      {
        SymbolSelectPage.Current.Start(this as IItemSelect);
        OpenPage(SymbolSelectPage.Current);
      }
      else
      {
        OpenPage(PadSymbolSelectPage.Current);
        PadSymbolSelectPage.Current.Start(this as IItemSelect);
      }
    }
  }
}
