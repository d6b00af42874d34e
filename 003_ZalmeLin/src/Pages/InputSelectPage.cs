/*
 * Pop-up pages for picking a chart period, a formula or a stock symbol by typing a code. The base
 * class filters the shared catalogues into one list, and a tapped item is forwarded to the
 * IItemSelect receiver given to Start, after which the page closes. The phone pages type into a
 * Label through an on-screen keyboard whose placement follows orientation. The pad pages use an
 * Entry with the system keyboard. Each concrete page keeps a static Current instance that is reset
 * on every Start.
 */
using System.Collections.Generic;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;
using Xamarin.Forms;

namespace ZalmeLin.Pages
{
    class InputSelectPageBase : BaseContentPopupPage, IPage
    {
        public ListView list;
        /// <summary>
        /// Set by Start and cleared by End; the tap handlers skip forwarding while it is null.
        /// </summary>
        protected IItemSelect ItemSelectPage;

        public void Startup()
        {
        }

        public void End()
        {
            ItemSelectPage = null;
        }

        public virtual void Start(IItemSelect page)
        {
            ItemSelectPage = page;
        }

        protected virtual void Code_TextChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Matches only when the text starts with a digit: "15M" yields code "15" and then lists
        /// periods whose text contains "15M", while "M5" adds nothing. An overflowing digit run
        /// makes the conversion throw, and the catch keeps whatever was already found. The list
        /// stops growing once it passes 63 entries.
        /// </summary>
        protected void period_Code_TextChanged_Internal(List<object> ItemList, string s)
        {
            try
            {
                string code = string.Empty;

                for (int k = 0; k < s.Length; k++)
                {
                    if (s[k] < '0' || s[k] > '9')
                        break;
                    code += s[k];
                }

                if (code.Length == 0)
                    return;

                int Min = System.Convert.ToInt32(code);

                foreach (var item in ChartPeriod.popupPeriod)
                {
                    var p = item.Period.ToString();

                    if (p.IndexOf(s) >= 0)
                    {
                        ItemList.Add(item);

                        if (ItemList.Count > 63)
                            break;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Empty text restores the full period list, while text with no matches leaves the previous
        /// list on screen; either way the list scrolls to its top.
        /// </summary>
        protected void period_Code_TextChanged(object sender, string Text)
        {
            var s = Text.ToUpper();

            if (s.Length > 0)
            {
                List<object> ItemList = new List<object>();

                period_Code_TextChanged_Internal(ItemList, s);

                if (ItemList.Count > 0)
                    list.ItemsSource = ItemList;
            }
            else
                list.ItemsSource = ChartPage.popupPeriod;

            ScrollToFirst();
        }

        /// <summary>
        /// The cap counts the whole shared list, so in chart mode earlier period and formula
        /// matches leave less room for symbols.
        /// </summary>
        protected void symbol_Code_TextChanged_internal(List<object> ItemList, string s)
        {
            foreach (var item in ZalmeLin.Chart.Main.Globals.VarIDDict.Values)
            {
                if (item.Match(s))
                {
                    ItemList.Add(item);

                    if (ItemList.Count > 128)
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the selection and jumps without animation to the first item of whatever list is
        /// shown.
        /// </summary>
        private void ScrollToFirst()
        {
            list.SelectedItem = null;

            var iter = list.ItemsSource.GetEnumerator();

            if (iter.MoveNext())
                list.ScrollTo(iter.Current, ScrollToPosition.Start, false);
        }

        /// <summary>
        /// In chart mode periods, formulas and symbols are matched into one list in that order.
        /// With empty text, chart mode lists the active period, the last chosen item if there is
        /// one, and then the stock list; otherwise only the stock list is shown.
        /// </summary>
        protected void symbol_Code_TextChanged(object sender, string Text)
        {
            var s = Text.ToUpper();

            if (s.Length > 0)
            {
                List<object> ItemList = new List<object>();

                if (ItemSelectPage.isChart)
                {
                    period_Code_TextChanged_Internal(ItemList, s);
                    formula_Code_TextChanged_internal(ItemList, s);
                }

                symbol_Code_TextChanged_internal(ItemList, s);

                if (ItemList.Count > 0)
                    list.ItemsSource = ItemList;
            }
            else if (ItemSelectPage.isChart)
            {
                var l = new List<object>();

                l.Add(ChartPage.Current.activeButton.BindingContext);

                if (ChartPage.Current.LastItem != null)
                    l.Add(ChartPage.Current.LastItem);

                foreach (StockItem item in ZalmeLin.Models.DatamodelsManager.Current.StockModel.Data)
                    l.Add(item);

                list.ItemsSource = l;
            }
            else
            {
                list.ItemsSource = ZalmeLin.Models.DatamodelsManager.Current.StockModel.Data;
            }

            ScrollToFirst();
        }

        /// <summary>
        /// Searches the formula catalogue shared with ChartCtrl.
        /// </summary>
        protected void formula_Code_TextChanged_internal(List<object> ItemList, string s)
        {
            var m = ChartCtrl.fmlSelectModel;

            foreach (ZalmeLin.Chart.Pages.Formulas.FormulaSelectorItem item in m.Data)
            {
                if (item.Match(s))
                {
                    ItemList.Add(item);

                    if (ItemList.Count > 128)
                        break;
                }
            }
        }
    }

    class InputSelectPage : InputSelectPageBase
    {
        public InputSelectPage(bool isNumric)
        {
            list = new CommandListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            key = new KeyBoardControl(isNumric)
            {
                VerticalOptions = LayoutOptions.End
            };

            key.KeyPressed += Key_KeyPressed;

            code = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            list.ItemTapped += List_ItemTapped;

            
            View backView = new BoxView()
            {
                Color = OxyTheme.BackColor.ToXamarinForms(),
            };

            BackView2 = new BoxView()
            {
                Color = OxyTheme.BackColor.ToXamarinForms(),
            };

            // Rows hold the 24-unit code line, the list and a 150-unit keyboard area, and column 1
            // is for the keyboard in landscape. The keyboard and its backdrop are placed by the
            // size handler, not here.
            Grid grid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition(){Height = 24},
                    new RowDefinition(){Height = GridLength.Star},
                    new RowDefinition(){Height = 150},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width = GridLength.Star },
                    new ColumnDefinition(){ Width = GridLength.Star }
                }
            };

            grid.Children.Add(backView, 0, 0);
            grid.Children.Add(code, 0, 0);
            grid.Children.Add(list, 0, 1);

            this.Content = grid;

            SizeChanged += InputSelectPage_SizeChanged;
        }

        void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (ItemSelectPage != null)
            {
                ItemSelectPage.Input_List_ItemTapped(sender, e.Item);
            }

            ClosePage();
        }

        /// <summary>
        /// Landscape (800×480, say) collapses the bottom row and sets column 1 to 360, or 320 when
        /// the width is 480 or less, with the backdrop over rows 0–1 and the keyboard in row 1.
        /// Portrait hides column 1 and puts both in the 150-unit bottom row. Zero sizes are
        /// ignored.
        /// </summary>
        void InputSelectPage_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.Width > 0 &&
                this.Height > 0)
            {
                Grid grid = this.Content as Grid;

                if (this.Width > this.Height)
                {
                    grid.RowDefinitions[2].Height = 0;
                    grid.ColumnDefinitions[1].Width = (this.Width > 480) ? 360 : 320;

                    grid.Children.Add(BackView2, 1, 2, 0, 2);
                    grid.Children.Add(key, 1, 1);
                }
                else
                {
                    grid.ColumnDefinitions[1].Width = 0;
                    grid.RowDefinitions[2].Height = 150;

                    grid.Children.Add(BackView2, 0, 2);
                    grid.Children.Add(key, 0, 2);
                }
            }
        }

        /// <summary>
        /// "&lt;" is backspace, and backspace on empty text returns without filtering again. A
        /// Label raises no text event, so the filter is called here directly.
        /// </summary>
        void Key_KeyPressed(object sender, System.EventArgs e)
        {
            var c = (sender as Button).Text;

            if (c != "<")
                code.Text += c;
            else if (code.Text.Length > 0)
                code.Text = code.Text.Substring(0, code.Text.Length - 1);
            else
                return;

            Code_TextChanged(code, System.EventArgs.Empty);
        }

        protected KeyBoardControl key;
        protected Label code;
        View BackView2;
    }

    class PadInputSelectPage : InputSelectPageBase
    {
        public PadInputSelectPage(bool isNumric)
        {
            list = new CommandListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // Numeric keyboard for period pages, URL-style for symbol pages; its TextChanged
            // drives the filter directly.
            code = new Entry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = (isNumric) ? Keyboard.Numeric : Keyboard.Url,
            };

            list.ItemTapped += List_ItemTapped;

            View backView = new BoxView()
            {
                Color = OxyTheme.BackColor.ToXamarinForms(),
            };

            Grid grid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition(){Height = GridLength.Auto},
                    new RowDefinition(){Height = GridLength.Star},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width = GridLength.Star },
                }
            };

            grid.Children.Add(backView, 0, 0);
            grid.Children.Add(code, 0, 0);
            grid.Children.Add(list, 0, 1);

            code.TextChanged += Code_TextChanged;

            this.Content = grid;
        }

        void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (ItemSelectPage != null)
            {
                ItemSelectPage.Input_List_ItemTapped(sender, e.Item);
            }

            ClosePage();
        }

        protected Entry code;
    }

    class PeriodSelectPage : InputSelectPage
    {
        public static PeriodSelectPage Current = new PeriodSelectPage();

        public PeriodSelectPage()
            : base(true)
        {
            Title = StockItemBase.periodTitle;
        }

        protected override void Code_TextChanged(object sender, System.EventArgs e)
        {
            period_Code_TextChanged(sender, code.Text);
        }

        /// <summary>
        /// Resets the input, shows every period and preselects the one bound to the chart's active
        /// period button.
        /// </summary>
        public override void Start(IItemSelect page)
        {
            base.Start(page);

            code.Text = "";
            list.ItemsSource = ChartPage.popupPeriod;

            list.SelectedItem = ChartPage.Current.activeButton.BindingContext;
        }
    }

    class PadPeriodSelectPage : PadInputSelectPage
    {
        public static PadPeriodSelectPage Current = new PadPeriodSelectPage();

        public PadPeriodSelectPage()
            : base(true)
        {
            Title = StockItemBase.periodTitle;
        }

        protected override void Code_TextChanged(object sender, System.EventArgs e)
        {
            period_Code_TextChanged(sender, code.Text);
        }

        public override void Start(IItemSelect page)
        {
            base.Start(page);

            code.Text = "";
            code.Focus();

            list.ItemsSource = ChartPage.popupPeriod;

            list.SelectedItem = ChartPage.Current.activeButton.BindingContext;
        }
    }

    class SymbolSelectPage : InputSelectPage
    {
        public static SymbolSelectPage Current = new SymbolSelectPage();

        public SymbolSelectPage()
            : base(false)
        {
        }

        protected override void Code_TextChanged(object sender, System.EventArgs e)
        {
            symbol_Code_TextChanged(sender, code.Text);
        }

        /// <summary>
        /// The title depends on whether the caller is a chart, and the empty-text call fills the
        /// default list for that mode.
        /// </summary>
        public override void Start(IItemSelect page)
        {
            base.Start(page);
            Title = (page.isChart) ? StockItemBase.symbolTitleChart : StockItemBase.symbolTitle;

            code.Text = "";

            Code_TextChanged(this, System.EventArgs.Empty);
        }
    }

    class PadSymbolSelectPage : PadInputSelectPage
    {
        public static PadSymbolSelectPage Current = new PadSymbolSelectPage();

        public PadSymbolSelectPage()
            : base(false)
        {
            Title = StockItemBase.symbolTitle;
        }

        protected override void Code_TextChanged(object sender, System.EventArgs e)
        {
            symbol_Code_TextChanged(sender, code.Text);
        }

        public override void Start(IItemSelect page)
        {
            base.Start(page);
            Title = (page.isChart) ? StockItemBase.symbolTitleChart : StockItemBase.symbolTitle;

            code.Text = "";

            Code_TextChanged(this, System.EventArgs.Empty);

            code.Focus();
        }
    }
}
