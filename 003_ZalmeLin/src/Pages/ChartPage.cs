/*
 * Hosts a stock chart screen: a price plot on top, a row of period buttons, the chart control and
 * a side detail grid, with one shared instance built in the static constructor. A period chosen
 * from a preset button, the toolbar popup or a separate select page ends in PeriodButton_Clicked,
 * which hands it to the chart control and highlights the matching button. Stock items, periods and
 * formulas tapped in popup lists arrive through OnCommand and Input_List_ItemTapped. On phones,
 * SizeChanged swaps between a landscape layout with extra toolbar items and a portrait layout with
 * the button grid. ChartPeriod turns a data set type and count into the label shown on buttons.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Base.DataSet;
using Base.DataSet.Historic;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Pages.Formulas;
using ZalmeLin.Chart.Main;
using ZalmeLin.Models;

namespace ZalmeLin.Pages
{
    class ChartPage : MenuPageEx,IPage,IItemSelect
    {
        public static ChartPage Current;
		Grid MainGrid;
        ChartCtrl chartControl;
        public PlotButton activeButton;
        PlotButton periodButton;
        DynPriceModel priceModel;
        /// <summary>
        /// Eleven preset periods that fill the button grid and the toolbar period popup; the first
        /// entry, a Minute period of -1, gets the StockItemBase.Min label from ChartPeriod.
        /// </summary>
        public static List<ChartPeriod> popupPeriod;
        ToolbarItem PeriodItem;
        ToolbarItem IndicatorItem;
        ToolbarItem SwitchItem;
        IList<SkyPlotModel> PlotList = new List<SkyPlotModel>();
        DynmicGrid SubGrid;
        Grid ToolbarGrid;

        bool ShowDetail = true;
        CommandItem NewsCommandItem= new CommandItem(StockItemBase.News, 1);
        
        static ChartPage()
        {
            // This list must be filled before Current is built, because the constructor loops over
            // it to create the period buttons.
            popupPeriod = new List<ChartPeriod>(){
                new ChartPeriod(HistoricDataSetType.Minute, -1),
                new ChartPeriod(HistoricDataSetType.Minute, 1),
                new ChartPeriod(HistoricDataSetType.Minute, 3),
                new ChartPeriod(HistoricDataSetType.Minute, 5),
                new ChartPeriod(HistoricDataSetType.Minute, 10),
                new ChartPeriod(HistoricDataSetType.Minute, 15),
                new ChartPeriod(HistoricDataSetType.Minute, 30),
                new ChartPeriod(HistoricDataSetType.Minute, 60),
                new ChartPeriod(HistoricDataSetType.Day, 1),
                new ChartPeriod(HistoricDataSetType.Week, 1),
                new ChartPeriod(HistoricDataSetType.Month, 1) 
            };
            Current = new ChartPage(StockItemBase.Empty, "");
        }
        /// <summary>
        /// Declared with new rather than override, so only calls made through a ChartPage reference
        /// also update the symbol toolbar item.
        /// </summary>
        new void SetTitle(string t)
        {
            SymbolItem.Text = t;
            base.SetTitle(t);
        }
        public ChartPage(StockItem item, string sourceID)
            : base(false)
        {
            isChart = true;
            NavigationPage.SetBackButtonTitle(this, StockItemBase.Chart);
            ToolbarItems.Add(SymbolItem);
            ToolbarItems.Add(IndicatorItem= new ToolbarItem(StockItemBase.indicator, LoadPageIcon("icon_setup.png"), Indicator_Clicked, ToolbarItemOrder.Default, 0));
            PeriodItem = new ToolbarItem(StockItemBase.Min, LoadPageIcon("icon_menu.png"), () => Period_Clicked(this, EventArgs.Empty), ToolbarItemOrder.Default, 0);
            // On phones PeriodItem is held back here and only appended to the toolbar in landscape
            // by ChartPage_SizeChanged.
            if (!StockItemBase.isPhone)
            {
                ToolbarItems.Add(PeriodItem);
            }
            // baseToolbarCount is the index NewsItem lands at; ChartPage_SizeChanged checks and
            // inserts items at this index when the orientation changes.
            baseToolbarCount = ToolbarItems.Count;            
            ToolbarItems.Add(NewsItem);
            PrimeToolbarCount = ToolbarItems.Count;
            // SwitchItem is not added here; it only appears in phone landscape, where it toggles
            // the detail column.
            SwitchItem = new ToolbarItem(StockItemBase.Detail, LoadPageIcon("icon_split.png"), Switch_Clicked, Device.OS == Xamarin.Forms.TargetPlatform.WinPhone ? ToolbarItemOrder.Secondary : ToolbarItemOrder.Primary, 0);

            priceModel = new DynPriceModel();
            PlotList.Add(priceModel);
            PlotView topxy = new PlotView() { Model = priceModel };
   	        chartControl = new ChartCtrl(item,sourceID);
            // Row 0 holds the price plot, row 1 the period buttons and row 2 the chart with the
            // detail grid beside it; on phones the top rows start at 36 and 60 and the detail
            // column at 0, elsewhere they are 18 and 30 with a 150-wide detail column.
            MainGrid = new Grid() { 
                BackgroundColor = OxyTheme.BackColor.ToXamarinForms(),
                RowSpacing=0,
                ColumnSpacing=0,
                RowDefinitions={
                    new RowDefinition { Height = new GridLength(StockItemBase.isPhone?36:18) },
                    new RowDefinition { Height = new GridLength(60/(StockItemBase.isPhone?1:2)) },
                    new RowDefinition { Height=new GridLength(1,GridUnitType.Star) }
                }, 
                ColumnDefinitions={
                    new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star)  },  
                    new ColumnDefinition { Width = new GridLength(StockItemBase.isPhone ? 0 : 150) }
                }
            };
            SubGrid = new DynmicGrid(PlotList);
            ToolbarGrid = new Grid(){RowSpacing=0,ColumnSpacing=0};
            Grid MainGrid2 = new Grid
            {
                RowDefinitions={
                    new RowDefinition { Height=new GridLength(1,GridUnitType.Star) }
                }, 
                ColumnDefinitions={
                    new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star)  }
                },
                Children={MainGrid}
            };
            // Phones split the twelve button cells into 2 rows of 6 columns, other devices use 1
            // row of 12.
            int RowsCount = StockItemBase.isPhone ? 2 : 1;
            int ColumnCount = 12/RowsCount;
            for (int c = 0; c < ColumnCount; c++)
            {
                ToolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width=60 });
            }
            for (int r = 0; r < RowsCount; r++)
            {
                ToolbarGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += PeriodButton_Clicked;
            // Buttons fill row by row through i % ColumnCount and i / ColumnCount: on a phone
            // entries 0 to 5 take row 0 and entries 6 to 10 take columns 0 to 4 of row 1;
            // elsewhere they fill columns 0 to 10.
            for (int i = 0; i < popupPeriod.Count; i++)
            {
                PlotButton button = new PlotButton() {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Text = popupPeriod[i].Code,                    
                    YAlign = TextAlignment.Center,
					HeightRequest=50,
					WidthRequest = 60,
                    BindingContext = popupPeriod[i],
					TextColor=OxyTheme.ButtonColor.ToXamarinForms() };
				ToolbarGrid.Children.Add(button, i % ColumnCount, i / ColumnCount);
				button.GestureRecognizers.Add(tapGestureRecognizer);
            }

			// periodButton starts without a BindingContext, so PeriodButtonClicked opens the
			// period select page for it until a custom period has been assigned.
			var tapGestureRecognizerPeriod = new TapGestureRecognizer();
			tapGestureRecognizerPeriod.Tapped += PeriodButtonClicked;
			periodButton = new PlotButton() {
                VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = StockItemBase.period,
                HeightRequest = 50,
                YAlign = TextAlignment.Center,                
				WidthRequest = 60,
				TextColor=OxyTheme.ButtonColor.ToXamarinForms()};
            periodButton.GestureRecognizers.Add(tapGestureRecognizerPeriod);
            // Placed in the last cell of the last row, the one cell the eleven preset buttons
            // leave empty.
            ToolbarGrid.Children.Add(periodButton, ColumnCount - 1, RowsCount - 1);
            // Marks the first preset button active, which matches the StockItemBase.Min text
            // PeriodItem starts with.
            SetActiveButton(ToolbarGrid.Children[0] as PlotButton);
	    
	        // The plot spans both columns of row 0 and the button grid both columns of row 1,
	        // while the chart control and SubGrid share row 2 in columns 0 and 1.
	        MainGrid.Children.Add(topxy, 0, 2, 0, 1);
            MainGrid.Children.Add(ToolbarGrid, 0, 2, 1, 2);
            MainGrid.Children.Add(chartControl, 0, 2);
            MainGrid.Children.Add(SubGrid, 1, 2);
            CurrentItem = item;

            Content = MainGrid2;
            // Only phones re-lay out on size change; other devices keep the layout built here.
            if (StockItemBase.isPhone) { this.SizeChanged += ChartPage_SizeChanged; }
            ItemTappedHandler+=OnCommand;
        }
        /// <summary>
        /// Handles taps from the shared popup list: command items are dispatched on the type of
        /// their Tag, and any other tapped object goes to Input_List_ItemTapped.
        /// </summary>
        public void OnCommand(object sender, object a)
        {
            CommandItem command = a as CommandItem;
            if (command != null)
            {
				if (command.Name == null)
				{
				}
				else
				{
					var ct = command.Tag.GetType();
					// An integer Tag of 0 opens the indicator list and 1 opens the news page, but
					// only when its URL is non-empty; other integers do nothing.
					if (ct == typeof(int))
					{
						switch ((int)command.Tag)
						{
							case 0:
								Indicator_Clicked();
								break;
							case 1:
								if (Globals.NewsPage.URL.Length > 0)
								{
									Navigate(Globals.NewsPage, 0);
								}
								break;
							default:
								break;
						}
					}
					else if (ct == typeof(UrlPages))
					{
                        // A UrlPages Tag is navigated to directly, passing 1 where the news page
                        // passes 0.
                        Navigate(command.Tag as UrlPages, 1);
					}
				}
            }
            else
            {
                Input_List_ItemTapped(sender, a);
            }
        }
        /// <summary>
        /// Keeps at most one highlighted button: the previous one is cleared before the new one is
        /// set, and a null argument just clears the highlight.
        /// </summary>
        private void SetActiveButton(PlotButton active)
        {
            if (activeButton != null) { if (activeButton != null) { activeButton.isActive = false; } }
            activeButton = active;
            if (activeButton != null) { activeButton.isActive = true; }
		}
        /// <summary>
        /// Shared by the preset buttons and periodButton; the sender must be a View whose
        /// BindingContext is a ChartPeriod, whose Code becomes the toolbar period text before the
        /// period is applied to the chart.
        /// </summary>
        void PeriodButton_Clicked(object sender, EventArgs e)
        {
		    ChartPeriod period = (sender as View).BindingContext as ChartPeriod;
            PeriodItem.Text = period.Code;
            chartControl.SetCompTypeAndUnits(period);
		    SetActiveButton(sender as PlotButton) ;
        }
        /// <summary>
        /// Hides or shows the button grid only on Android; on other platforms the call has no
        /// effect.
        /// </summary>
        private void ShowPeriodButton(bool bShow)
        {
            if (Device.OS == TargetPlatform.Android)
            {
                ToolbarGrid.IsVisible = bShow;
            }
		}
        /// <summary>
        /// Landscape gives the chart the full height and moves period and detail controls into the
        /// toolbar; portrait restores the button rows and hides the detail grid. Every plot is
        /// redrawn afterwards either way.
        /// </summary>
        void ChartPage_SizeChanged(object sender, EventArgs e)
        {
            // Sizes of zero or less arrive before layout and are ignored.
            if (Width <= 0 || Height <= 0) return;
            if (StockItemBase.isPhone)
            {
                if (Width > Height)
                {
                    ShowPeriodButton(false);
                    SubGrid.InvalideteButton();
                    MainGrid.RowDefinitions[0].Height = 0;
                    MainGrid.RowDefinitions[1].Height = 0;
                    SetDetailWidth();
                    // Keeps NewsItem followed by the URL menu item at baseToolbarCount, inserting
                    // whichever of the two is missing, so in landscape news is reached from the
                    // toolbar rather than the command list.
                    if (Device.OS != TargetPlatform.WinPhone && hasCommandList())
                    {
                        if (ToolbarItems[baseToolbarCount] == PopupUrlMenuItem) { ToolbarItems.Insert(baseToolbarCount, NewsItem); }
                        else if (ToolbarItems[baseToolbarCount] == NewsItem && ToolbarItems[baseToolbarCount + 1] != PopupUrlMenuItem) { ToolbarItems.Insert(baseToolbarCount + 1, PopupUrlMenuItem); }
                    }
                    // A trailing SwitchItem means PeriodItem and SwitchItem were already appended,
                    // so repeated landscape resizes do not add them twice.
                    if (ToolbarItems[ToolbarItems.Count - 1] != SwitchItem)
                    {
                        ToolbarItems.Add(PeriodItem);
                        ToolbarItems.Add(SwitchItem);
                    }
                    SubGrid.IsVisible = true;
                }
                else
                {
                    // Undoes the landscape toolbar: NewsItem leaves the toolbar because
                    // AddCommandList puts news in the list in portrait, then SwitchItem and
                    // PeriodItem are removed from the end in reverse order of adding.
                    if (Device.OS != TargetPlatform.WinPhone && hasCommandList() && ToolbarItems[baseToolbarCount] == NewsItem) { ToolbarItems.RemoveAt(baseToolbarCount); }
                    if (ToolbarItems[ToolbarItems.Count - 1] == SwitchItem) { ToolbarItems.RemoveAt(ToolbarItems.Count - 1); }
                    if (ToolbarItems[ToolbarItems.Count - 1] == PeriodItem) { ToolbarItems.RemoveAt(ToolbarItems.Count - 1); }
                    ShowPeriodButton(true);
                    MainGrid.RowDefinitions[0].Height = 48;
                    MainGrid.RowDefinitions[1].Height = 60;
                    // Spreads the button columns evenly over the page width; a 360-wide phone with
                    // 6 columns gives each column 60.
                    double w = Width / ToolbarGrid.ColumnDefinitions.Count;
                    for (int i = 0; i < ToolbarGrid.ColumnDefinitions.Count; i++)
                    {
                        ToolbarGrid.ColumnDefinitions[i].Width = w;
                    }
                    MainGrid.ColumnDefinitions[1].Width = 0;
                    SubGrid.IsVisible = false;
                }
            }
            foreach (var plot in PlotList)
            {
                plot.InvalidatePlot(false);
            }
        }
        /// <summary>
        /// Toggles the detail column; the width changes at once only in phone landscape, otherwise
        /// the flag waits for the next SetDetailWidth call on a landscape resize.
        /// </summary>
        void Switch_Clicked()
        {
            HidePopupList();
            ShowDetail = !ShowDetail;
            if (StockItemBase.isPhone && Width > Height) SetDetailWidth();
        }
        /// <summary>
        /// 150 matches the detail column width used in non-phone layouts.
        /// </summary>
        void SetDetailWidth()
        {
            var n = 150;
            if (ShowDetail)
                MainGrid.ColumnDefinitions[1].Width = n;
            else
                MainGrid.ColumnDefinitions[1].Width = 0;
        }
        public ZalmeLin.Chart.Pages.Formulas.FormulaSelectorItem LastItem { get { return chartControl.LastItem; } }

        void Indicator_Clicked()
        {
            PopupItemSource(ChartCtrl.fmlSelectModel.Data);
        }

        public void OpenPage(Page p)
        {
            base.OpenPage(p);
        }
        /// <summary>
        /// periodButton without a period, or the page itself as sender, opens the period select
        /// page chosen by StockItemBase.UseSoftKeyboard and starts it after opening; a button
        /// carrying a period just applies it.
        /// </summary>
        void PeriodButtonClicked(object sender, EventArgs e)
        {
            if (sender is ChartPage || (sender as View).BindingContext == null)
            { 
			    if (StockItemBase.UseSoftKeyboard)
			    {
					OpenPage(PeriodSelectPage.Current);
                    PeriodSelectPage.Current.Start(this);
			    }
			    else
			    {
					OpenPage(PadPeriodSelectPage.Current);
                    PadPeriodSelectPage.Current.Start(this);
			    }
            }
            else
            {
                PeriodButton_Clicked(sender, e);
            }
		}
        void Period_Clicked(object sender, EventArgs e)
        {
            PopupItemSource(popupPeriod);
        }

        /// <summary>
        /// Write-only: pushes the item to every plot, refreshes the bid/ask area height, records it
        /// as StockItemBase.Now when it has a name, and rebuilds the command list.
        /// </summary>
        protected StockItem CurrentItem//顯示指定代號的要求
        {
            set
            {
                foreach (var plot in PlotList)
                {
                    plot.CurrentItem = value;
                }
                SubGrid.SetBidAskHeight();
                if (value.Name != null)
                {
                    StockItemBase.Now = value;
                }
                UpdateCommandList();
            }
        }
        /// <summary>
        /// The chart control gets the quote first, then the plots through CurrentItem; the title
        /// shows the code in English and the name otherwise, and is left alone for an item without
        /// a name.
        /// </summary>
        public void SetActiveItem(StockItem item, string SourcecID)
        {
            chartControl.SetQuoteFromSource(item, SourcecID);
            CurrentItem = item;
            if (item.Name != null)
            {
                SetTitle(StockItemBase.IsEnglish ? item.Code : item.Name);
            }
        }
		public bool isChart { get; set; }

        /// <summary>
        /// Dispatches popup selections by object type; objects of any other type are ignored.
        /// </summary>
        public void Input_List_ItemTapped(object sender, object e)
        {
            if (e is StockItem)
            {
                SetActiveItem(e as StockItem, null);
            }
            else if (e is ChartPeriod)
            {
                var p = e as ChartPeriod;
                // A period equal to a preset button selects that button; otherwise periodButton is
                // relabelled and rebound to it, e.g. (Day, 2), so later taps on periodButton
                // reapply that period.
                foreach (var c in ToolbarGrid.Children)
                {
                    var cp = (c as View).BindingContext as ChartPeriod;
                    if (cp != null && p.Equal(cp))
                    {
                        PeriodButton_Clicked(c, EventArgs.Empty);
                        return;
                    }
                }
                periodButton.Text = p.Code;
                periodButton.BindingContext = p;
                PeriodButton_Clicked(periodButton, EventArgs.Empty);
            }
            else if (e is FormulaSelectorItem)
            {
                chartControl.SelectFormula(e as FormulaSelectorItem);
            }
        }
        /// <summary>
        /// Lets data updates flow while the page is shown; on Android the title is copied from the
        /// quote page's back button title.
        /// </summary>
        public void Startup()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                this.Title = NavigationPage.GetBackButtonTitle(BaseContentPage.GetQuotePage()) ;
            }
			StockItemBase.CanUpdate = true;
        }
        /// <summary>
        /// Stops updates, clears the shown item by switching to StockItemBase.Empty, and pauses
        /// every data model.
        /// </summary>
        public void End()
        {
			StockItemBase.CanUpdate = false;
            SetActiveItem(StockItemBase.Empty, null);
			DatamodelsManager.PauseAll();
        }
        /// <summary>
        /// Returning true consumes the back press; the page stops updates and closes itself through
        /// ClosePage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            StockItemBase.CanUpdate = false;
            ClosePage();
            return true;
        }
        protected override bool hasCommandList()
        {
            return hasUrlCommand();
        } 
        /// <summary>
        /// News goes to the front of the command list only in phone portrait with a non-empty list,
        /// since in landscape ChartPage_SizeChanged puts NewsItem in the toolbar.
        /// </summary>
        protected override void AddCommandList()
        {
            if (StockItemBase.isPhone && Width < Height && CommandList.Count > 0)
            {
                CommandList.Insert(0, NewsCommandItem);
            }
        } 
    }
    class ChartPeriod : ChartPeriodBase
    {
        /// <summary>
        /// Built once by the static constructor with 998 periods: a minute and a day period for
        /// every count from 1 to 499, minute first for each count.
        /// </summary>
        public static List<ChartPeriod> popupPeriod;
        static ChartPeriod()
        {
            popupPeriod = new List<ChartPeriod>();
            for (var i = 1; i < 500; i++)
            {
                ChartPeriod c;
                c = new ChartPeriod(HistoricDataSetType.Minute, i); popupPeriod.Add(c);
                c = new ChartPeriod(HistoricDataSetType.Day, i); popupPeriod.Add(c);
            }
        }
        /// <summary>
        /// Code is the display label: (Minute, 5) gives "5" plus StockItemBase.Minutes, (Minute,
        /// 15) "15" plus StockItemBase.Minutes1, (Day, 1) StockItemBase.Day1 and (Day, 3) "3" plus
        /// StockItemBase.Day; a negative minute count gets StockItemBase.Min, Week, Month and Year
        /// get fixed labels, and any other type leaves Code null.
        /// </summary>
        public ChartPeriod(HistoricDataSetType t, int p)
            :base(t,p)
        {
            if (t == HistoricDataSetType.Tick)
            {
                Code = StockItemBase.Tick;
            }
            else if (t == HistoricDataSetType.Minute)
            {
                if (p < 0)
                {
                    Code = StockItemBase.Min;
                }
                else
                {
                    this.Code = p.ToString() +
                    (p < 10 ? StockItemBase.Minutes : StockItemBase.Minutes1);
                }
            }
            else if(t==HistoricDataSetType.Day)
            {
                if (p == 1)
                {
                    Code = StockItemBase.Day1;
                }
                else
                {
                    Code = p.ToString() + StockItemBase.Day;
                }
			}
			else if (t == HistoricDataSetType.Week)
			{
				Code = StockItemBase.Week;
			}
			else if (t == HistoricDataSetType.Month)
			{
				Code = StockItemBase.Month;
			}
			else if (t == HistoricDataSetType.Year)
			{
				Code = StockItemBase.Year;
			}
		}
		public string Code { get; set; }
    }
}
