/*
 * Shows one shared page that lists system details as "label:value" strings in a ListView: user,
 * home page, stock and block counts, protocol versions and app version. Startup rebuilds the list
 * and binds it, and End unbinds it.
 */
using Base;
using Base.Context;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Main;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin;
using Xamarin.Forms;
namespace ZalmeLin.Pages
{
  class InfoPage : ContentPage, IPage
  {
    public static InfoPage Current;
    static InfoPage()
    {
      Current = new InfoPage();
    }
    private IList<String> SystemInfo = new List<String>();
    public InfoPage()
    {
      Title = Settings.TitleAll;
      Content = new ListView();
    }

    public void Startup()
    {
      // Clearing first lets Startup run more than once without duplicating rows.
      SystemInfo.Clear();
      SystemInfo.Add(StockItemBase.UserName + ":" + Settings.UserName);
      SystemInfo.Add(Globals.HomePage.Name + ":" + Globals.HomePage.URL);
      SystemInfo.Add(StockItemBase.StockCount + ":" + Globals.VarIDDict.Count);
      SystemInfo.Add(StockItemBase.BlockCount + ":" + Globals.BlockList.Count);
      SystemInfo.Add(StockItemBase.ProtoVer + ":" + "Server=" + Settings.ServerProtocolVersion + " Client=" + 3);
      SystemInfo.Add(StockItemBase.Version + ":" + Settings.GetVersion());
      (this.Content as ListView).ItemsSource = SystemInfo;
    }
    public void End()
    {
      (this.Content as ListView).ItemsSource = null;
    }
  }
}
