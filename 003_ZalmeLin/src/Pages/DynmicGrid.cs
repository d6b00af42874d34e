/*
 * Builds a two-column chart panel with a StockItemModel on top and, on devices that are not
 * phones, a TradeDetailModel beneath it. Both models are appended to the caller's PlotList, so
 * that list must accept additions. On phones the lower chart row collapses and a 30-unit button
 * row lets the user switch the single model between detail and bid/ask modes through
 * Button_Clicked. SetBidAskHeight resizes the top row, and InvalideteButton re-applies the button
 * states.
 */
using OxyPlot.Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;
using System;
using System.Collections.Generic;
using Xamarin;
using Xamarin.Forms;

namespace ZalmeLin.Pages
{
  class DynmicGrid : Grid
  {
    public DynmicGrid(IList<SkyPlotModel> PlotList)
    {
      RowSpacing = 1;
      ColumnSpacing = 0;
      VerticalOptions = LayoutOptions.FillAndExpand;
      HorizontalOptions = LayoutOptions.FillAndExpand;
      RowDefinitions.Add(new RowDefinition
      {
        Height = new GridLength(1, GridUnitType.Star)
      });
      RowDefinitions.Add(new RowDefinition
      {
        Height = new GridLength(1, GridUnitType.Star)
      });
      // Bottom button row: 30 units tall on phones and 0 elsewhere, so the buttons take no space
      // there. The number converts to an absolute GridLength.
      RowDefinitions.Add(new RowDefinition
      {
        Height = (StockItemBase.isPhone ? 30 : 0)
      });
      ColumnDefinitions.Add(new ColumnDefinition
      {
        Width = new GridLength(1, GridUnitType.Star)
      });
      ColumnDefinitions.Add(new ColumnDefinition
      {
        Width = new GridLength(1, GridUnitType.Star)
      });
      // Both buttons share one recognizer, and the handler tells them apart by the sender.
      TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
      tapGestureRecognizer.Tapped += Button_Clicked;
      DetailButton = new PlotButton
      {
        Text = StockItemBase.Detail,
        TextColor = OxyPlot.OxyTheme.BackColor.ToXamarinForms()
      };
      DetailButton.GestureRecognizers.Add(tapGestureRecognizer);
      FiveButton = new PlotButton
      {
        Text = StockItemBase.BidAsk,
        TextColor = OxyPlot.OxyTheme.BackColor.ToXamarinForms()
      };
      FiveButton.GestureRecognizers.Add(tapGestureRecognizer);
      Children.Add(DetailButton, 0, 2);
      Children.Add(FiveButton, 1, 2);
      DetailButton.isActive = true;
      model = new StockItemModel()
      {
      };
      PlotList.Add(model);
      PlotView fiveView = new PlotView()
      {
        Model = model
      };
      // Covers columns 0 to 1 in row 0, because the right and bottom arguments are exclusive.
      Children.Add(fiveView, 0, 2, 0, 1);
      if (!StockItemBase.isPhone)
      {
        model.isDetail = false;
        TradeDetailModel detailHost = new TradeDetailModel();
        PlotView detailView = new PlotView()
        {
          Model = detailHost
        };
        PlotList.Add(detailHost);
        Children.Add(detailView, 0, 2, 1, 2);
      }
      else
      {
        // On phones the detail row collapses, so the top chart and the button row share the
        // height.
        RowDefinitions[1].Height = 0;
      }
    }
    PlotButton FiveButton;
    PlotButton DetailButton;
    StockItemModel model;
    private void Button_Clicked(object sender, System.EventArgs e)
    {
      // After a tap exactly one button is active, and the model's isDetail follows the Detail
      // button.
      DetailButton.isActive = sender.Equals(DetailButton);
      FiveButton.isActive = !DetailButton.isActive;
      model.isDetail = DetailButton.isActive;
    }
    public void SetBidAskHeight()
    {
      if (!StockItemBase.isPhone)
      {
        if (RowDefinitions[1].Height.Value > 0)
        {
          // Row 0 changes from a star row to a fixed height sized to the bid/ask levels. For
          // example, 5 levels × font height 12 × 2 / scale 2 gives 60.
          RowDefinitions[0].Height = (model.CurrentItem.BidAskCount * StockItem.FontHeight * 2 / OxyPlot.BaseModel.FontScale);
        }
      }
    }
    public void InvalideteButton()
    {
      // Assigning each button its own current isActive value runs the property setter again
      // without changing the state.
      DetailButton.isActive = DetailButton.isActive;
      FiveButton.isActive = FiveButton.isActive;
    }
  }
}
