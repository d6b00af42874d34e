/*
 * Provides the popup command list for MenuPageBase. A CommandListView becomes the Master view, and
 * tapping an item hides the popup and passes that item to ItemTappedHandler.
 */
using ZalmeLin.Chart.Pages.Models;
using System.Collections.Generic;
using System;
using Xamarin;
using Xamarin.Forms;
using OxyPlot.Xamarin.Forms;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Theme;

namespace ZalmeLin.Pages
{
  class MenuPage : MenuPageBase
  {
    ListView list;
    /// <summary>
    /// Evaluated once, when the type is initialized.
    /// </summary>
    static bool isMicrosoft = Xamarin.Forms.Device.OS == TargetPlatform.WinPhone || Xamarin.Forms.Device.OS == TargetPlatform.Windows;
    public MenuPage()
    {
      list = new CommandListView();
      list.ItemTapped += CommandItemTapped;
      Master = list;
      if (isMicrosoft)
      {
        list.BackgroundColor = OxyPlot.OxyTheme.BackColor.ToXamarinForms();
      }
    }
    void CommandItemTapped(object sender, ItemTappedEventArgs e)
    {
      HidePopupList();
      if (ItemTappedHandler != null)
        ItemTappedHandler(sender, e.Item);
    }
    public void PopupItemSource(System.Collections.IEnumerable ItemsSource)
    {
      // Hiding first clears isPopuped, so ValidatePopupList always takes its show branch here.
      HidePopupList();
      SetItemSource(ItemsSource);
      ValidatePopupList();
    }
    public void SetItemSource(System.Collections.IEnumerable ItemsSource)
    {
      if (!MenuPage.isMicrosoft)
      {
        list.RowHeight = 48;
      }
      // BindingContext also holds the source because PositionPopupList reads it as an IList to
      // size the popup by its row count.
      list.BindingContext = ItemsSource;
      list.ItemsSource = ItemsSource;
      list.SelectedItem = null;
    }
    public System.EventHandler<object> ItemTappedHandler;

    protected override void OnDisappearing()
    {
      HidePopupList();
      base.OnDisappearing();
    }
  }
}
