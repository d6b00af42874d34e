/*
 * Shows live quotes for one block of stock items in a grid, with a side list of blocks on devices
 * that are not phones. SetMarket turns the chosen block's vStock IDs into StockItem rows through
 * Globals.VarIDDict and binds them to the shared StocksViewModelEx, while StockItemBase.Now tracks
 * the row that menus and the chart act on. After login, OnLoginOK or Startup call InitGrid to pick
 * the first non-empty block and add the columns once, and setting TimerActive lets the one-second
 * timer push price updates. End stops those updates, and OnException sends the user back to the
 * login page. The row popup menu is rebuilt on every open: two fixed items, then move-up and
 * move-down items for the favorites block, then matching URL commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using OxyPlot;
using Xamarin.Forms;

using ZalmeLin.Models;
using ZalmeLin.Chart.Pages.Models;
using DevExpress.Mobile.DataGrid;
using ZalmeLin.Chart.Main;

namespace ZalmeLin.Pages
{
    using EventHandler = System.EventHandler;
    using EventArgs = System.EventArgs;

    internal class SkyGridPage : MenuPageEx, IPage, IItemSelect, IMainPage
    {
        /// <summary>
        /// Created lazily on the first read of Current. Startup reads _Current directly, so Current
        /// must be read before Startup runs.
        /// </summary>
        public static SkyGridPage _Current;
        public static SkyGridPage Current
        {
            get
            {
                if (_Current == null)
                {
                    _Current = new SkyGridPage();
                }
                return _Current;
            }
        }

        /// <summary>
        /// Quote field indices named by VCPIndex, each cast to a byte and kept in the order listed.
        /// </summary>
        public static byte[] FieldIDs = new byte[] {
            (byte)VCPIndex.FieldCNameIndex, (byte)VCPIndex.PriceIndex, (byte)VCPIndex.UpDownRateIndex,
            (byte)VCPIndex.UpDownIndex, (byte)VCPIndex.Bid1Index,
            (byte)VCPIndex.Ask1Index, (byte)VCPIndex.VolumeIndex, (byte)VCPIndex.OpenInterestIndex,
            (byte)VCPIndex.AmountIndex, (byte)VCPIndex.CurrentVolumeIndex,
            (byte)VCPIndex.LastSettleIndex, (byte)VCPIndex.OpenIndex,
            (byte)VCPIndex.HighIndex, (byte)VCPIndex.LowIndex, (byte)VCPIndex.QuakeIndex, (byte)VCPIndex.BidAskDiffPercentIndex, (byte)VCPIndex.BidAskDiffIndex
        };

        /// <summary>
        /// The number of fixed popup items added in InitPopupMenu. Customization removes everything
        /// after these before it adds the per-row items again.
        /// </summary>
        private int commonMenuCount = 2;

        public QuoteGridControl quoteGrid;
        public CBlock CurrentBlock;
        private ToolbarItem MarketToolbarItem;
        private ListView blockList;
        /// <summary>
        /// Row to scroll to and select. Input_List_ItemTapped sets it, and QuoteTimerCallBack uses
        /// it and resets it to 0, so a later SetMarket scrolls to the top.
        /// </summary>
        private int DestRow;
        /// <summary>
        /// Used both as the delay of the Windows layout timer and as the lag subtracted from the
        /// current time in TimerCallBack.
        /// </summary>
        private static TimeSpan HalfSecond = new TimeSpan(0, 0, 0, 0, 500);
        /// <summary>
        /// Static, so it is shared by every instance. OnLoginOK sets it and End clears it;
        /// TimerCallBack and OnAppearing do nothing while it is false.
        /// </summary>
        public static bool TimerActive = false;

        /// <summary>
        /// The handler works by the type of the item's Tag. Int tags are built-in actions on
        /// StockItemBase.Now, which customization set to the pressed row before the menu opened.
        /// UrlPages tags come from Globals.CommandList[1] and are opened with Navigate.
        /// </summary>
        private void PopupMenu_MenuItemClick(object sender, PopupMenuItemClickEventArgs e)
        {
            var item = e.Item;
            if (item != null && item.Tag != null)
            {
                Type t = item.Tag.GetType();
                if (t == typeof(int))
                {
                    switch ((int)item.Tag)
                    {
                        case 0:
                            SwitchFavorite(StockItemBase.Now);
                            break;
                        case 1:
                            // Empties the favorites block and reloads the grid only when that
                            // block is the one shown.
                            CBlock block = Globals.selfStock;
                            block.vStock.Clear();
                            if (CurrentBlock.Equals(block))
                            {
                                SetMarket(block);
                            }
                            break;
                        case 4:
                            // Move up is only offered when the row handle is above 0, so Dest is
                            // at least 0 here.
                            MoveItem(quoteGrid.SelectedRowHandle, quoteGrid.SelectedRowHandle - 1);
                            break;
                        case 5:
                            MoveItem(quoteGrid.SelectedRowHandle, quoteGrid.SelectedRowHandle + 1);
                            break;
                        default:
                            break;
                    }
                }
                else if (t == typeof(UrlPages))
                {
                    Navigate(item.Tag as UrlPages, 1);
                }
            }
        }

        /// <summary>
        /// Adds exactly commonMenuCount fixed items. The "Add" caption is a placeholder, because
        /// customization rewrites item 0 for each row.
        /// </summary>
        private void InitPopupMenu()
        {
            quoteGrid.PopupMenuCustomization += QuoteGrid_PopupMenuCustomization;
            quoteGrid.PopupMenu.MenuItemClick += PopupMenu_MenuItemClick;

            PopupMenuItem menuItem = new PopupMenuItem()
            {
                Caption = "Add",
                Tag = 0
            };
            quoteGrid.PopupMenu.AddItem(menuItem);

            menuItem = new PopupMenuItem()
            {
                Caption = StockItemBase.ClearFavorites,
                Tag = 1
            };
            quoteGrid.PopupMenu.AddItem(menuItem);

            quoteGrid.AddCancelButton(quoteGrid.PopupMenu);
        }

        /// <summary>
        /// Always true except on WinPhone, where it depends on hasUrlCommand.
        /// </summary>
        protected override bool hasCommandList()
        {
            return ((Device.OS != TargetPlatform.WinPhone) || hasUrlCommand());
        }

        /// <summary>
        /// Builds the fixed menu commands in order: login, the home page only when its URL is
        /// non-empty, notice, info and update. baseCommandCount records how many fixed entries
        /// there are.
        /// </summary>
        private void RebuildCommandList()
        {
            CommandList.Clear();
            CommandList.Add(new CommandItem(StockItemBase.loginString, MainCommand.cmdLogin));
            if (Globals.HomePage.URL.Length > 0)
            {
                CommandList.Add(new CommandItem(Globals.HomePage.Name, MainCommand.cmdHomePage));
            }
            CommandList.Add(new CommandItem(StockItemBase.PublicNotice, MainCommand.cmdPublicNotice));
            CommandList.Add(new CommandItem(StockItemBase.SystemInfo, MainCommand.cmdInfoPage));
            CommandList.Add(new CommandItem(StockItemBase.Update, MainCommand.cmdUpdate));

            baseCommandCount = CommandList.Count;
        }

        public SkyGridPage() : base(false)
        {
            isChart = false;

            NavigationPage.SetBackButtonTitle(this, StockItemBase.Quote);
            Title = Base.Context.Settings.Title;

            // On phones this item's text is replaced by the block code in SetTitle.
            MarketToolbarItem = new ToolbarItem(StockItemBase.Favorites, BaseContentPage.LoadPageIcon("icon_left_right.png"), Market_Clicked);
            this.ToolbarItems.Add(MarketToolbarItem);
            this.ToolbarItems.Add(SymbolItem);
            this.ToolbarItems.Add(NewsItem);
            // WinPhone gets the main commands as toolbar items and records the primary count.
            // Other platforms get a single popup menu item instead.
            if (Device.OS == TargetPlatform.WinPhone)
            {
                this.ToolbarItems.Add(new ToolbarItem(StockItemBase.HomePage, "icon_menu.png", new Action(() => DoCommand(MainCommand.cmdHomePage)), ToolbarItemOrder.Primary));
                this.ToolbarItems.Add(new ToolbarItem(StockItemBase.loginString, null, new Action(() => DoCommand(MainCommand.cmdLogin)), ToolbarItemOrder.Secondary));
                this.ToolbarItems.Add(new ToolbarItem(StockItemBase.PublicNotice, null, new Action(() => DoCommand(MainCommand.cmdPublicNotice)), ToolbarItemOrder.Secondary));
                this.ToolbarItems.Add(new ToolbarItem(StockItemBase.Update, null, new Action(() => DoCommand(MainCommand.cmdUpdate)), ToolbarItemOrder.Secondary));
                PrimeToolbarCount = ToolbarItems.Count;
            }
            else
            {
                this.ToolbarItems.Add(this.PopupUrlMenuItem);
            }
            baseToolbarCount = 0;

            DatamodelsManager.Current.OnException += OnException;

            // Text is drawn 1.2 times larger on Android and at normal size elsewhere.
            StockItem.zoomFactor = Device.OS == TargetPlatform.Android ? 1.2 : 1.0;
            StockItem.ColorBack = OxyTheme.BackColor;
            StockItem.ColorFore = OxyTheme.ForeColor;

            // The same model object is the page's binding context and the grid's, so GetTapItem
            // and MoveItem see the data that SetMarket fills.
            StocksViewModelEx model = DatamodelsManager.Current.StockModel;
            BindingContext = model;

            if (this == null)
            {
                SkyGridCell sgc = new SkyGridCell();
                SkyGridCellHeader sgh = new SkyGridCellHeader();
                SkyGridCell2 sgc2 = new SkyGridCell2();
                SkyGridCell3 sgc3 = new SkyGridCell3();
                SkyGridCellHeader3 sgh3 = new SkyGridCellHeader3();
            }

            // Sorting and editing are off and no columns are generated, so row handles follow
            // model.Data order; InitGrid adds the columns later.
            quoteGrid = new QuoteGridControl()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnHeadersHeight = 25,
                BindingContext = model,
                AllowEditRows = false,
                AllowDeleteRows = false,
                AllowSort = false,
                AutoGenerateColumnsMode = AutoGenerateColumnsMode.None
            };
            quoteGrid.RowTap += List_RowTap;
            quoteGrid.SwipeButtonClick += QuoteGrid_SwipeButtonClick;
            InitPopupMenu();

            // Half the row height scaled by the font scale; for example, a RowHeight of 40 with
            // FontScale 1 gives 20.
            StockItem.FontHeight = quoteGrid.RowHeight * BaseModel.FontScale / 2;

            // Phones show only the grid. Other devices use a two-column layout with a 120-unit
            // block list on the left and the quotes filling the rest.
            if (StockItemBase.isPhone)
            {
                Content = quoteGrid;
            }
            else
            {
                blockList = new CommandListView { VerticalOptions = LayoutOptions.FillAndExpand };
                Grid grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                    ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 120 },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
                },
                };

                blockList.ItemTapped += List_ItemTapped;
                grid.Children.Add(blockList, 0, 0);
                grid.Children.Add(quoteGrid, 1, 0);
                Content = grid;
            }

            // Runs for the page's lifetime and only stops when the system is exiting; TimerActive
            // decides whether each tick does any work.
            Device.StartTimer(new TimeSpan(0, 0, 1), TimerCallBack);

            // Block taps in the market selection page also go through SetMarket.
            MarketSelectPage.Current.list.ItemTapped += List_ItemTapped;

            ItemTappedHandler += OnCommand;
        }

        /// <summary>
        /// Loads every notice in Globals.CommandList[4] into HtmlPage, then opens it once. It
        /// returns false so that, when Startup uses it as a timer callback, it fires only once.
        /// </summary>
        private bool OnPublicNotice()
        {
            if (Globals.CommandList[4].Count > 0)
            {
                for (int i = 0; i < Globals.CommandList[4].Count; i++)
                {
                    HtmlPage.Current.SetSource2(Globals.CommandList[4][i], true);
                }
                OpenPage(HtmlPage.Current);
            }
            else
            {
                ShowMessage(StockItemBase.NoPublicNotice);
            }
            return false;
        }

        /// <summary>
        /// A null item is replaced by StockItemBase.Empty, so Now is never left null by this
        /// method.
        /// </summary>
        public void SetStockNow(StockItem item)
        {
            if (item != null)
            {
                StockItemBase.Now = item;
            }
            else
            {
                StockItemBase.Now = StockItemBase.Empty;
            }
            if (Device.OS == TargetPlatform.WinPhone)
            {
                UpdateCommandList();
            }
        }

        /// <summary>
        /// A row handle of int.MinValue, or a row without a StockItem, leaves the menu as it is.
        /// Otherwise the handler sets item 0's caption by favorite state, selects the row and makes
        /// it Now before adding the per-row items.
        /// </summary>
        void QuoteGrid_PopupMenuCustomization(object sender, PopupMenuEventArgs e)
        {
            if (e.Menu.Equals(quoteGrid.PopupMenu))
            {
                if (e.RowHandle == int.MinValue)
                {
                    return;
                }
                StockItem item = quoteGrid.GetRow(e.RowHandle).DataObject as StockItem;
                if (item == null)
                {
                    return;
                }
                if (Globals.isSelfStock(item))
                {
                    e.Menu.Items[0].Caption = StockItemBase.deleteFromSelf;
                }
                else
                {
                    e.Menu.Items[0].Caption = StockItemBase.addToSelf;
                }
                quoteGrid.SelectedRowHandle = e.RowHandle;
                SetStockNow(item);
                var items = quoteGrid.PopupMenu.Items;
                // Keeps only the fixed items; for example, with five items it removes three, which
                // also drops the cancel button added earlier, and that button is added again at
                // the end.
                items.RemoveRange(commonMenuCount, items.Count - commonMenuCount);
                if (CurrentBlock.Equals(Globals.selfStock))
                {
                    if (e.RowHandle > 0)
                    {
                        var menuItem = new PopupMenuItem
                        {
                            Caption = StockItemBase.MoveUp,
                            Tag = 4
                        };
                        items.Add(menuItem);
                    }
                    // Move down is not offered on the last row; for example, with three stocks,
                    // row 2 gets only move up.
                    if (e.RowHandle < CurrentBlock.vStock.Count - 1)
                    {
                        var menuItem = new PopupMenuItem
                        {
                            Caption = StockItemBase.MoveDown,
                            Tag = 5
                        };
                        items.Add(menuItem);
                    }
                }

                var commandList = Globals.CommandList[1];
                string market = StockItemBase.Now.MarketString;
                // Adds each command in Globals.CommandList[1] that matches this item and market,
                // with the command itself as the Tag for PopupMenu_MenuItemClick.
                for (int i = 0; i < commandList.Count; i++)
                {
                    if (commandList[i].MatchItem(item, market))
                    {
                        var menuItem = new PopupMenuItem
                        {
                            Caption = commandList[i].Name,
                            Tag = commandList[i]
                        };
                        items.Add(menuItem);
                    }
                }
                quoteGrid.AddCancelButton(quoteGrid.PopupMenu);
            }
        }

        /// <summary>
        /// Makes the base OpenPage public.
        /// </summary>
        public void OpenPage(Page p)
        {
            base.OpenPage(p);
        }

        /// <summary>
        /// When Globals.SwitchFavorite returns false and favorites are shown, the grid is rebuilt
        /// from the favorites block.
        /// </summary>
        private void SwitchFavorite(StockItem item)
        {
            if (!Globals.SwitchFavorite(item))
            {
                if (CurrentBlock.Equals(Globals.selfStock))
                {
                    SetMarket(CurrentBlock);
                }
            }
        }

        /// <summary>
        /// Switches the favorite state of the swiped row directly, without changing
        /// StockItemBase.Now.
        /// </summary>
        void QuoteGrid_SwipeButtonClick(object sender, SwipeButtonEventArgs e)
        {
            StockItem item = quoteGrid.GetRow(e.RowHandle).DataObject as StockItem;
            if (item != null)
            {
                SwitchFavorite(item);
            }
        }

        public bool isChart
        {
            get;
            set;
        }

        /// <summary>
        /// Looks for the tapped ID in the current block first and scrolls to it there. If it is not
        /// found, the handler searches the other blocks in Globals.BlockList order and switches to
        /// the first one that holds it. DestRow is set before SetMarket, which calls
        /// QuoteTimerCallBack to scroll to it.
        /// </summary>
        public void Input_List_ItemTapped(object sender, object e)
        {
            StockItem item = e as StockItem;
            if (item == null)
            {
                return;
            }
            int id = item.ID;
            DestRow = CurrentBlock.vStock.IndexOf(id);
            if (DestRow < 0)
            {
                foreach (CBlock block in Globals.BlockList)
                {
                    if (!block.Equals(CurrentBlock))
                    {
                        if ((DestRow = block.vStock.IndexOf(id)) >= 0)
                        {
                            SetMarket(block, false);
                            break;
                        }
                    }
                }
            }
            else
            {
                QuoteTimerCallBack();
            }
        }

        /// <summary>
        /// Has a bool return so it can serve as a timer callback, and returns false so such a timer
        /// runs only once.
        /// </summary>
        private bool QuoteTimerCallBack()
        {
            quoteGrid.ScrollToRowInit(DestRow);
            quoteGrid.SelectedRowHandle = DestRow;
            DestRow = 0;
            return false;
        }

        /// <summary>
        /// On non-Microsoft platforms, LoginPage is inserted below this page and the stack is
        /// popped so login becomes the root. On Microsoft platforms, pages are closed until one is
        /// left. Either way the side list is unbound.
        /// </summary>
        public async void BeginLogin()
        {
            if (!StockItemBase.IsMicrosoft)
            {
                Navigation.InsertPageBefore(LoginPage.current, this);
                await Navigation.PopToRootAsync();
            }
            else
            {
                // Calls ClosePage once for each page above the root; for example, a stack of three
                // pages gives two calls.
                for (int i = Navigation.NavigationStack.Count - 1; i > 0; --i)
                {
                    ClosePage();
                }
            }
            if (blockList != null)
            {
                blockList.ItemsSource = null;
            }
        }

        /// <summary>
        /// Phones pick a block from a popup. Other devices already show the block list, so the
        /// button goes straight to favorites.
        /// </summary>
        public void Market_Clicked()
        {
            if (StockItemBase.isPhone)
            {
                PopupItemSource(Globals.BlockList);
            }
            else
            {
                SetMarket(Globals.selfStock);
            }
        }

        private void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SetMarket(e.Item as CBlock);
        }

        /// <summary>
        /// On phones the block code replaces the toolbar item text; otherwise it is appended to the
        /// page title, giving "Title-code".
        /// </summary>
        public void SetTitle(string title)
        {
            if (StockItemBase.isPhone)
            {
                MarketToolbarItem.Text = title;
            }
            else
            {
                Title = Base.Context.Settings.Title + "-" + title;
            }
        }

        /// <summary>
        /// Syncs the side list selection, then sets CurrentBlock and the title and clears the model
        /// before building rows. IDs missing from VarIDDict are skipped, and Id is the 1-based
        /// position in vStock, not in Data. For example, vStock [7, 9, 12] with 9 missing gives two
        /// rows with Ids "1" and "3". The first row becomes Now, and the grid scrolls to DestRow.
        /// </summary>
        public void SetMarket(CBlock Block, bool ScrollToRow0 = true)
        {
            if (blockList != null)
            {
                blockList.SelectedItem = Block;
                blockList.ScrollTo(Block, ScrollToPosition.MakeVisible, false);
            }
            CurrentBlock = Block;
            SetTitle(CurrentBlock.Code);
            ClearData();
            var model = BindingContext as StocksViewModelEx;
            model.Data = new List<StockItem>(Block.vStock.Count);
            for (int i = 0; i < Block.vStock.Count; i++)
            {
                StockItem item;
                if (Globals.VarIDDict.TryGetValue(Block.vStock[i], out item))
                {
                    model.Data.Add(item);
                    item.Id = (i + 1).ToString();
                }
            }
            quoteGrid.ItemsSource = model.Data;
            if (model.Data.Count > 0)
            {
                SetStockNow(model.Data[0]);
            }

            QuoteTimerCallBack();
        }

        /// <summary>
        /// If ChartPage is already on top of the stack the tap is ignored, so it is not pushed
        /// twice. Otherwise the chart opens, Now becomes the tapped row, and the chart receives it
        /// with the block code before updates are enabled.
        /// </summary>
        private void List_RowTap(object sender, RowEventArgs e)
        {
            ChartPage p = ChartPage.Current;
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].Equals(p))
            {
                return;
            }
            OpenPage(p);
            SetStockNow(GetTapItem(sender, e));
            p.SetActiveItem(StockItemBase.Now, CurrentBlock.Code);
            StockItemBase.CanUpdate = true;
        }

        private void ShowPrompt(UrlPages message)
        {
            HtmlPage.Current.SetSource2(message, true);
            OpenPage(HtmlPage.Current);
        }

        /// <summary>
        /// Returns null for a negative handle or one past the end of model.Data; SetStockNow then
        /// turns null into Empty.
        /// </summary>
        public StockItem GetTapItem(object sender, RowEventArgs e)
        {
            GridControl grid = sender as GridControl;

            if (e.RowHandle >= 0)
            {
                var model = grid.BindingContext as StocksViewModelEx;

                if (e.RowHandle < model.Data.Count)
                {
                    return model.Data[e.RowHandle];
                }
            }
            return null;
        }

        /// <summary>
        /// A UrlPages sender shows that page as a prompt, and any other non-null sender is ignored.
        /// A null sender with no exception reloads favorites. An exception stops price updates and
        /// the session, returns to the root except on WinPhone, shows the message on the login
        /// page, and starts login.
        /// </summary>
        public async void OnException(object sender, Exception e)
        {
            if (sender != null)
            {
                if (sender is UrlPages)
                {
                    ShowPrompt(sender as UrlPages);
                }
                return;
            }

            if (e == null)
            {
                SetMarket(Globals.selfStock);
            }
            else
            {
                StockItemBase.CanUpdatePrice = false;
                StockItemBase.CanUpdate = false;
                End();
                if (Device.OS != TargetPlatform.WinPhone)
                {
                    await Navigation.PopToRootAsync();
                }
                LoginPage.current.SetMessage(e.Message);
                BeginLogin();
            }
        }

        /// <summary>
        /// The order matters: InitGrid fills the grid from the loaded blocks before price updates
        /// and DatamodelsManager start, and TimerActive then lets the one-second timer do work.
        /// Windows also gets a one-shot layout check after half a second.
        /// </summary>
        public void OnLoginOK()
        {
            InitGrid();
            StockItemBase.CanUpdatePrice = true;
            DatamodelsManager.Startup();
            RebuildCommandList();
            TimerActive = true;
            if (Device.OS == TargetPlatform.Windows)
            {
                Device.StartTimer(HalfSecond, TimerCallBackLayout);
            }
        }

        /// <summary>
        /// Does nothing when there are no blocks. UI cultures other than Chinese get localized
        /// field names. The side list is then bound, and the first block that has stocks is shown;
        /// if every block is empty, no block is selected.
        /// </summary>
        protected void SetGridData()
        {
            if (Globals.BlockList.Count == 0)
            {
                return;
            }
            if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "zh")
            {
                ZalmeLinLocalizer.UpdateFieldName();
            }

            if (blockList != null)
            {
                blockList.ItemsSource = Globals.BlockList;
            }
            for (int j = 0; j < Globals.BlockList.Count; j++)
            {
                if (Globals.BlockList[j].vStock.Count > 0)
                {
                    SetMarket(Globals.BlockList[j]);
                    break;
                }
            }
        }

        /// <summary>
        /// The server protocol version is stored as alerted before the prompt, so each new version
        /// prompts only once. Public notices open after one second when there are any.
        /// </summary>
        public void Startup()
        {
            _Current.InitGrid();

            if (Base.Context.Settings.ServerProtocolVersion > Base.Context.Settings.AlertedProtocolVersion)
            {
                Base.Context.Settings.AlertedProtocolVersion = Base.Context.Settings.ServerProtocolVersion;
                doUpdate();
            }

            if (Globals.CommandList[4].Count > 0)
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), OnPublicNotice);
            }
        }

        /// <summary>
        /// Opens the update URL only when the user accepts and a URL is set.
        /// </summary>
        async private void doUpdate()
        {
            if (await AcceptMessage(StockItemBase.AppUpdated))
            {
                if (!String.IsNullOrEmpty(Base.Context.Settings.UpdateURL))
                {
                    Device.OpenUri(new Uri(Base.Context.Settings.UpdateURL));
                }
            }
        }

        public void ClearData()
        {
            (BindingContext as StocksViewModelEx).Clear();
        }

        /// <summary>
        /// Guarded by TimerActive, so only the first call after a login stops updates and clears
        /// the data.
        /// </summary>
        public void End()
        {
            if (TimerActive)
            {
                TimerActive = false;
                StockItemBase.CanUpdatePrice = false;
                DatamodelsManager.End();
                ClearData();
                StockItemBase.ClearList();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// While a session is active, the handler removes a LoginPage left at the bottom of the
        /// stack by BeginLogin. It also resets Now to the selected row, or to row 0 when no row is
        /// selected.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (TimerActive)
            {
                if (!StockItemBase.IsMicrosoft)
                {
                    if (Navigation.NavigationStack[0].Equals(LoginPage.current))
                    {
                        Navigation.RemovePage(LoginPage.current);
                    }
                }
                if (quoteGrid.RowCount > 0)
                {
                    int DestRowHandle = quoteGrid.SelectedRowHandle != int.MinValue ? quoteGrid.SelectedRowHandle : 0;
                    var model = BindingContext as StocksViewModelEx;
                    SetStockNow(model.Data[DestRowHandle]);
                }
            }
        }

        /// <summary>
        /// SetGridData runs on every call, but columns are added only on the first, because later
        /// calls find columns already present and return. Column 0 is fixed on the left with width
        /// 136 (16 × 8.5), and column 1 is 1072 wide (134 × 8); both use the SkyGridCell3
        /// templates.
        /// </summary>
        public virtual void InitGrid()
        {
            SetGridData();

            GridColumnCollection columns = quoteGrid.Columns;
            if (columns.Count > 0)
            {
                return;
            }
            quoteGrid.ColumnSpacing = 0;

            columns.Add(new TemplateColumn
            {
                FieldID = 0,
                FixedStyle = FixedStyle.Left,
                Width = 16 * 8.5,
                DisplayTemplate = new DataTemplate(typeof(SkyGridCell3)),
                HeaderTemplate = new DataTemplate(typeof(SkyGridCellHeader3)),
            });

            columns.Add(new TemplateColumn
            {
                FieldID = 1,
                Width = 134 * 8,
                DisplayTemplate = new DataTemplate(typeof(SkyGridCell3)),
                HeaderTemplate = new DataTemplate(typeof(SkyGridCellHeader3)),
            });
        }

        /// <summary>
        /// Swaps two rows in the model and the matching IDs in the favorites block, then saves.
        /// After the swap, rows[Src] holds the former Dest item. For example, with Src 2 and Dest
        /// 1, vStock[2] gets the old row 1 ID and vStock[1] the moved item's ID. This assumes Data
        /// and vStock share one order, which holds when every ID was found in VarIDDict.
        /// </summary>
        private void MoveItem(int Src, int Dest)
        {
            List<StockItem> rows = DatamodelsManager.Current.StockModel.Data;
            StockItem item = rows[Src];
            rows[Src] = rows[Dest];
            rows[Dest] = item;

            // The view is cleared and the grid refreshed before selecting Dest, so the selection
            // lands on the moved row.
            DatamodelsManager.Current.StockModel.ClearView();
            quoteGrid.RefreshData();
            quoteGrid.SelectedRowHandle = Dest;

            Globals.selfStock.vStock[Src] = rows[Src].ID;
            Globals.selfStock.vStock[Dest] = item.ID;
            Globals.SaveFavoriteBlock();
        }

        private void DoCommand(MainCommand Cmd)
        {
            switch (Cmd)
            {
                // Ends the session before login so the timer stops working and the data is
                // cleared.
                case MainCommand.cmdLogin:
                    End();
                    BeginLogin();
                    break;
                case MainCommand.cmdFavoriates:
                    SetMarket(Globals.selfStock);
                    break;
                case MainCommand.cmdHomePage:
                    // The home page is opened only when it has a URL, the same rule
                    // RebuildCommandList uses.
                    if (Globals.HomePage.URL.Length > 0)
                    {
                        Navigate(Globals.HomePage, 0);
                    }
                    break;
                case MainCommand.cmdNews:
                    Navigate(Globals.NewsPage, 0);
                    break;
                case MainCommand.cmdPublicNotice:
                    OnPublicNotice();
                    break;
                case MainCommand.cmdInfoPage:
                    OpenPage(InfoPage.Current);
                    break;
                case MainCommand.cmdUpdate:
                    doUpdate();
                    break;
            }
        }

        /// <summary>
        /// A CommandItem with a name runs a MainCommand or opens a UrlPages, depending on its Tag
        /// type. Any other CBlock argument switches the grid to that block.
        /// </summary>
        public void OnCommand(object sender, object a)
        {
            CommandItem item = a as CommandItem;
            if (item != null)
            {
                if (item.Name != null)
                {
                    string s = item.Name;
                    Type t = item.Tag.GetType();
                    if (t == typeof(MainCommand))
                    {
                        DoCommand((MainCommand)item.Tag);
                    }
                    else if (t == typeof(UrlPages))
                    {
                        Navigate(item.Tag as UrlPages, 1);
                    }
                }
            }
            else
            {
                var block = a as CBlock;
                if (block != null)
                {
                    SetMarket(block);
                }
            }
        }
        /// <summary>
        /// When the grid has not been given a width yet, layout of the content Grid is forced.
        /// </summary>
        public void FirstLayout()
        {
            TargetPlatform os = Device.OS;
            TargetIdiom idiom = Device.Idiom;

            if (quoteGrid.Width <= 0)
            {
                Grid grid = this.Content as Grid;
                grid.ForceLayout();
            }
        }

        /// <summary>
        /// Returning false stops the timer once the system is exiting. While inactive it returns
        /// true without work, so the timer keeps running until the next login. Active ticks update
        /// the list as of half a second ago, then ask the socket hub to update stocks.
        /// </summary>
        private bool TimerCallBack()
        {
            if (Base.Context.Settings.SystemExiting)
            {
                return false;
            }
            if (!TimerActive)
            {
                return true;
            }
            StockItemBase.UpdateList(DateTime.Now - HalfSecond);
            Base.Services.Socket.SocketHub.UpdateStock();
            return true;
        }

        /// <summary>
        /// One-shot: returns false after a single layout check.
        /// </summary>
        private bool TimerCallBackLayout()
        {
            FirstLayout();
            return false;
        }
    }
}
