/*
 * Adds a right-hand popup list and a settings panel to a page whose content is a Grid. When
 * Content is set to a Grid, an overlay is laid across every row and column. The popup list lives
 * inside that overlay, which takes input only while the popup is shown, so a tap anywhere outside
 * the popup closes it. ValidatePopupList toggles the popup using Master as its list, and size
 * changes reposition an open popup. Assigning PropertyView adds a Settings toolbar button that
 * shows and hides the panel.
 */
using ZalmeLin.Chart.Pages.Models;
using System.Collections.Generic;
using System;
using System.Linq;
using Xamarin;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Theme;

namespace ZalmeLin.Pages
{
  class MenuPageBase : BaseContentMainPage
  {
    public View Master;
    /// <summary>
    /// Overlay that holds the popup. It starts input-transparent, so taps reach the page content
    /// until the popup opens.
    /// </summary>
    DevExpress.Mobile.DataGrid.AdornerView contentLayout = new DevExpress.Mobile.DataGrid.AdornerView() { InputTransparent = true };
    protected bool isPopuped;
    bool isPropertyViewVisible;
    internal bool IsPropertyViewVisible { set { isPropertyViewVisible = value; } }
    public MenuPageBase()
    {
      SizeChanged += MenuPageBase_SizeChanged;
    }
    View popupList;
    View PopupList
    {
      set
      {
        popupList = value;
        // The view is added to the overlay only once and starts hidden; later assignments of the
        // same view just update the field.
        if (contentLayout.Children.Contains(popupList))
          return;
        contentLayout.Children.Add(popupList);
        popupList.IsVisible = false;
      }
    }
    /// <summary>
    /// Hides base Content rather than overriding it, so only assignments made through MenuPageBase
    /// run OnContentViewChanged.
    /// </summary>
    public new View Content
    {
      get
      {
        return base.Content;
      }
      set
      {
        base.Content = value;
        OnContentViewChanged();
      }
    }
    Grid grid;
    void OnContentViewChanged()
    {
      grid = Content as Grid;
      if (grid != null)
      {
        contentLayout.IsClippedToBounds = true;
        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.Tapped += tapGestureRecognizer_Tapped;
        contentLayout.GestureRecognizers.Add(tapGestureRecognizer);
        grid.Children.Add(contentLayout, 0, 0);
        // Spans the overlay across all rows and at least one column. Without row definitions it
        // stays in cell 0,0.
        if (grid.RowDefinitions.Count > 0)
        {
          contentLayout.SetValue(Grid.RowSpanProperty, grid.RowDefinitions.Count);
          contentLayout.SetValue(Grid.ColumnSpanProperty, Math.Max(1, grid.ColumnDefinitions.Count));
        }
      }
    }

    void tapGestureRecognizer_Tapped(object sender, System.EventArgs e)
    {
      HidePopupList();
    }
    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);
    }
    public void ShowPopupList()
    {
      if (popupList == null)
        return;
      // A popup list and Grid content are both required, because the overlay exists only inside
      // the grid.
      if (grid == null)
        return;
      isPopuped = true;
      contentLayout.SetInputTransparent(false);
      popupList.IsVisible = true;
      PositionPopupList(Width, Height);
    }
    private void PositionPopupList(double width, double height)
    {
      var itemSource = popupList.BindingContext as System.Collections.IList;
      var lst = popupList as ListView;
      // A ListView with fixed-height rows shrinks to fit its items when that is shorter than the
      // page. For example, 5 items at 48 give 240 plus 1. Otherwise the popup takes the full
      // height.
      if (lst != null && lst.RowHeight > 0 && itemSource != null)
      {
        var h = lst.RowHeight * itemSource.Count;
        if (h > 0 && h < Height)
          height = h + 1;
      }
      // Pinned to the top-right corner, 240 units wide.
      popupList.Layout(new Rectangle(width - 240, 0, 240, height));
    }
    public void HidePopupList()
    {
      // Returns early when nothing is shown, so repeated calls, and calls made before any popup
      // exists, do nothing.
      if (!isPopuped)
        return;
      isPopuped = false;
      contentLayout.SetInputTransparent(true);
      popupList.IsVisible = false;
    }
    public View PropertyView
    {
      get { return (View)GetValue(PropertyViewProperty); }
    }
    /// <summary>
    /// The property has only a getter, so it is set through SetValue. Every change calls
    /// AddSettingToolbar, which acts only the first time.
    /// </summary>
    public static readonly BindableProperty PropertyViewProperty = BindableProperty.Create<MenuPageBase, View>(
      p => p.PropertyView, default(View), propertyChanged: OnPropertyViewChanged);
    private static void OnPropertyViewChanged(BindableObject bindable, View oldValue, View newValue)
    {
      (bindable as MenuPageBase).AddSettingToolbar();
    }
    void MenuPageBase_SizeChanged(object sender, EventArgs e)
    {
      if (isPopuped)
        PositionPopupList(Width, Height);
    }
    void toolbarItem_Clicked(object sender, EventArgs e)
    {
      // The button text records the current state: "Settings" opens the panel and any other text
      // closes it.
      if (toolbarItem.Text == "Settings")
        ShowSettingsView();
      else
        HideSettingsView();
    }

    ToolbarItem toolbarItem;
    void AddSettingToolbar()
    {
      if (toolbarItem != null)
        return;
      toolbarItem = new ToolbarItem() { Text = "Settings", Icon = (FileImageSource)"Setting.png" };
      toolbarItem.Clicked += toolbarItem_Clicked;
      ToolbarItems.Add(toolbarItem);
      if (grid != null && PropertyView != null)
      {
        grid.Children.Add(PropertyView);
      }
      // On Windows phones, Pickers anywhere inside the panel's nested layouts are stretched
      // vertically.
      if (Device.OS == TargetPlatform.Windows && Device.Idiom == TargetIdiom.Phone && PropertyView is Layout<View>)
        UpdatePicker(PropertyView as Layout<View>);
    }
    void UpdatePicker(Layout<View> layout)
    {

      foreach (var item in layout.Children)
      {
        if (item is Layout<View>)
          UpdatePicker(item as Layout<View>);
        else if (item is Picker)
        {
          (item as Picker).VerticalOptions = LayoutOptions.FillAndExpand;
        }
      }
    }
    void ShowSettingsView()
    {
      IsPropertyViewVisible = true;
      PropertyView.IsVisible = true;
      toolbarItem.Text = "Apply";
      toolbarItem.Icon = (FileImageSource)"Apply.png";
      HidePopupList();

    }

    void HideSettingsView()
    {
      PropertyView.IsVisible = false;
      IsPropertyViewVisible = false;
      toolbarItem.Text = "Settings";
      toolbarItem.Icon = (FileImageSource)"Setting.png";
    }
    public void ValidatePopupList()
    {
      // Toggles the popup: when closed it opens with Master as the list, otherwise it closes.
      if (!isPopuped)
      {
        PopupList = Master;
        ShowPopupList();
        return;
      }
      HidePopupList();
    }
  }
}
