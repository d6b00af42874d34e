/*
 * Builds a stock chart as a grid of stacked plot panes: a period header, the main price chart, one
 * or two formula panes and a footer. Each pane is a pair of SkyPlotViews stacked in one cell on
 * the same model, one redrawing on model updates and one on viewport updates. ChartControlModel
 * owns the data and plot models, and this grid adds or removes rows and view pairs to match how
 * many formula panes the model holds. Moving between minute and non-minute periods reselects
 * formulas through SetIsMin. The favorite-bar handler toggles favorites, steps through the symbols
 * of a block, or starts an auto-advance timer.
 */
using Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Chart.Pages.Formulas;
using ZalmeLin.Chart.Main;
using System;
using ZalmeLin.Controls;
using Base.DataSet.Historic;
using Base;
using Base.Drawing.Enumerations;

namespace ZalmeLin.Pages
{
    class ChartCtrl : Grid
    {
        /// <summary>
        /// Holds the header, master, footer and formula plot models that every view here binds to,
        /// and exposes the OnFavoriteClick event wired up in the constructor.
        /// </summary>
        public ChartControlModel modelChartControl = new ChartControlModel();

        /// <summary>
        /// footView redraws on model updates and footViewBack on viewport updates; the pair always
        /// shares the last grid row and is re-added there whenever rows are inserted or removed.
        /// </summary>
        SkyPlotView footView;
        SkyPlotView footViewBack;
        /// <summary>
        /// The view pair for the second formula pane, kept in the row just above the footer; both
        /// are null after RemoveSecondView until AddFormulaInternal creates them again.
        /// </summary>
        SkyPlotView secondFormulaView;
        SkyPlotView secondFormulaViewBack;
        /// <summary>
        /// Static so the symbol search pages can match formulas against the same catalogue.
        /// </summary>
        public static FormulaSelectorModel fmlSelectModel = new FormulaSelectorModel();
        public FormulaSelectorItem LastItem;

        public StockItem currentItem { set; get; }

        public void SetQuoteFromSource(StockItem source, string SourceID)
        {
            currentItem = source;
            modelChartControl.SetQuoteFromSource(source, SourceID);
        }

        /// <summary>
        /// Only a change between minute and non-minute periods rebuilds the formula panes; the
        /// minute flag is read before the model is updated so the old and new states can be
        /// compared.
        /// </summary>
        public void SetCompTypeAndUnits(ChartPeriodBase period) 
        {
            bool p = modelChartControl.IsMin;
            bool q = period.IsMin();

            modelChartControl.SetCompTypeAndUnits(period);

            if (p != q)
                SetIsMin(q);
        }

        /// <summary>
        /// The grid row this pane used stays in place, so each caller either removes that row or
        /// fills it again right away.
        /// </summary>
        void RemoveSecondView()
        {
            modelChartControl.RemoveSecondView();

            secondFormulaView.Model = null;
            secondFormulaViewBack.Model = null;

            Children.Remove(secondFormulaView);
            Children.Remove(secondFormulaViewBack);

            secondFormulaView = null;
            secondFormulaViewBack = null;
        }

        /// <summary>
        /// FormulaCount is read before SelectFormula runs, because selecting a Full formula goes
        /// through DoSelectFormula and changes the panes.
        /// </summary>
        void SetIsMin(bool isMin)
        {
            var c = modelChartControl.FormulaCount;

            if (isMin)
            {
                SelectFormula("MID");

                if (RemoveOnSetIsMin && c > 1)
                {
                    RemoveSecondView();

                    // Drops the row above the footer (5 rows become 4, removing index 3) and moves
                    // the footer pair into the new last row.
                    RowDefinitions.RemoveAt(RowDefinitions.Count - 2);

                    this.Children.Add(footView, 0, RowDefinitions.Count - 1);
                    this.Children.Add(footViewBack, 0, RowDefinitions.Count - 1);
                }
            }
            else
            {
                SelectFormula(Context.Settings.AddonFormula);

                // Re-adds the saved second pane only when one pane is left, so leaving minute mode
                // does not stack a duplicate.
                if (RemoveOnSetIsMin && c == 1)
                    AddFormula(Context.Settings.Formula);
            }

        }


        /// <summary>
        /// Lets FileUtils.formula rewrite the formula and output definitions through ref, then
        /// returns the same info so it can be used inline.
        /// </summary>
        Base.DataSet.Formula.FormulaModelInfo PrepareFormula(Base.DataSet.Formula.FormulaModelInfo info)
        {
            ZalmeLin.Common.FileUtils.formula.GetFormulaInfo(ref info.Definition.Formula, ref info.Definition.output);

            return info;
        }



        void CreateFormula(string name)
        {
            modelChartControl.CreateAutoFormulaDataSet(PrepareFormula(fmlSelectModel.Match(name).Model));
        }

        /// <summary>
        /// Starts with four rows: an 18-unit header, the main chart at 8*, the first formula pane
        /// at 4* and an 18-unit footer. The model is loaded and given the quote before any formula
        /// is created, and FormulaModel(0) is read only after CreateFormula has built the data
        /// sets.
        /// </summary>
        public ChartCtrl(StockItem item, string sourceID)
        {
            currentItem = item;
            RowSpacing = 0;
            ColumnSpacing = 0;

            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(8, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(4, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });

            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(200, GridUnitType.Star) });

            var periodView = new SkyPlotView(modelChartControl.HeaderModel) { HeightRequest = 100 };
            SkyPlotView chartView = new SkyPlotView(modelChartControl.MasterModel);
            chartView.DrawMask = DrawFlags.DRAW_MODEL_UPDATED;
            footView = new SkyPlotView(modelChartControl.footModel);
            footView.DrawMask = DrawFlags.DRAW_MODEL_UPDATED;

            footViewBack = new SkyPlotView(modelChartControl.footModel);
            footViewBack.DrawMask = DrawFlags.DRAW_VIEW_PORT_UPDATED;


            int v = 0;
            this.Children.Add(periodView, 0, v++);
            this.Children.Add(chartView, 0, v);

            // A second view on the same model in the same cell, redrawing on viewport changes
            // while the first redraws on model updates.
            chartView = new SkyPlotView(chartView.Model); 
            chartView.DrawMask = DrawFlags.DRAW_VIEW_PORT_UPDATED;
            this.Children.Add(chartView, 0, v);

            modelChartControl.Loaded();

            modelChartControl.SetQuoteFromSource(currentItem, sourceID);
            CreateFormula("MID");
            CreateFormula("VT");

            SkyPlotView secondView = new SkyPlotView(modelChartControl.FormulaModel(0));
            secondView.DrawMask = DrawFlags.DRAW_MODEL_UPDATED;
            this.Children.Add(secondView, 0, ++v);

            secondView = new SkyPlotView(secondView.Model); 
            secondView.DrawMask = DrawFlags.DRAW_VIEW_PORT_UPDATED;
            this.Children.Add(secondView, 0, v);

            this.Children.Add(footView, 0, ++v);
            this.Children.Add(footViewBack, 0, v);

            // Inserts a fifth row and the saved second formula pane; AddFormula does the row
            // arithmetic.
            AddFormula(Context.Settings.Formula);

            this.modelChartControl.OnFavoriteClick += OnFavoriteClick;
        }

        /// <summary>
        /// Button 0 toggles the favorite, 1 and 2 step to the previous or next symbol, and 3 starts
        /// or stops auto-advance.
        /// </summary>
        void OnFavoriteClick(object sender, int Button)
        {
            switch (Button)
            {
                case 0:
                    Globals.SwitchFavorite(currentItem);

                    // Reloads the quote page when it is showing the self-selected block, so the
                    // toggled symbol appears there or leaves it.
                    if (BaseContentPage.GetQuotePage().CurrentBlock.Equals(Globals.selfStock))
                        BaseContentPage.GetQuotePage().SetMarket(Globals.selfStock, true);

                    break;
                case 1:
                case 2:
                    var d = (Button == 1) ? -1 : 1;
                    var id = currentItem.ID;

                    CBlock v = BaseContentPage.GetQuotePage().CurrentBlock;

                    int i = v.vStock.IndexOf(id);
                    // When the symbol is not in the page's block, the first other non-empty block
                    // whose first stock shares its exchange is used. The loop stops there even if
                    // the symbol is absent, leaving i negative so nothing changes.
                    if (i < 0)
                    {
                        v = null;

                        foreach (CBlock item in Globals.BlockList)
                        {
                            if (!item.Equals(Globals.selfStock) &&
                                item.vStock.Count > 0 &&
                                Globals.VarIDDict[item.vStock[0]].exchange == currentItem.exchange)
                            {
                                i = item.vStock.IndexOf(id);
                                v = item;

                                break;
                            }
                        }
                    }

                    if (i >= 0)
                    {
                        // Wraps at both ends: with 5 stocks, i = 0 and d = -1 gives 4 % 5 = 4, and
                        // i = 4 with d = 1 gives 10 % 5 = 0.
                        i = (d + i + v.vStock.Count) % v.vStock.Count;
                        id = v.vStock[i];

                        StockItem item1 = Globals.VarIDDict[id];

                        ChartPage.Current.SetActiveItem(item1, "sky");
                    }

                    break;

                case 3:
                    // The timer keeps firing while its callback returns true; clearing TimerActive
                    // makes the next tick return false and stop it.
                    if (!TimerActive)
                    {
                        TimerActive = true;
                        Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(1000), AutoScrollTimer);
                    }
                    else
                    {
                        TimerActive = false;
                    }
                    break;
            }
        }

        bool RemoveOnSetIsMin;
        bool TimerActive;

        /// <summary>
        /// Fires every second and advances to the next symbol only while updates are allowed and
        /// login succeeded; otherwise it waits for the next tick.
        /// </summary>
        bool AutoScrollTimer()
        {
            if (!TimerActive)
                return false;

            if (StockItemBase.CanUpdate && StockItemBase.LoginOK)
                OnFavoriteClick(this, 2);

            return true;
        }

        /// <summary>
        /// Add-on and extended formulas overlay the main chart: unless already a slave, the old
        /// slaves are destroyed and the new one is created. Full formulas replace the second pane.
        /// Any other mode changes nothing.
        /// </summary>
        public void SelectFormula(FormulaSelectorItem Item)
        {
            PrepareFormula(Item.Model);


            switch (Item.Model.AdjustMode)
            {

                case Base.DataSet.Formula.FormulaAdjustMode.AddOn: // 叠加
                case Base.DataSet.Formula.FormulaAdjustMode.Extended: // 扩展
                    if (modelChartControl.IsSlave(Item.Model))
                        break;

                    modelChartControl.DestroySlaves();
                    modelChartControl.CreateAutoFormulaDataSet(Item.Model);

                    // Saved only outside minute mode, so the MID selection made by SetIsMin does
                    // not overwrite the stored add-on choice.
                    if (!modelChartControl.IsMin)
                        Context.Settings.AddonFormula = Item.Model.Definition.Formula.Code;
                    break;

                case Base.DataSet.Formula.FormulaAdjustMode.Full: // 替换
                    DoSelectFormula(Item);
                    Context.Settings.Formula = Item.Model.Definition.Formula.Code;
                    break;
            }
        }

        public void SelectFormula(string formula)
        {
            SelectFormula(fmlSelectModel.Match(formula));
        }

        /// <summary>
        /// A new 4* row goes in just above the footer (4 rows become 5), the footer pair moves to
        /// index 4, and the pane is placed at index 3.
        /// </summary>
        void AddFormula(string formula)
        {
            var m = fmlSelectModel.Match(formula);

            RowDefinitions.Insert(RowDefinitions.Count - 2, new RowDefinition() { Height = new GridLength(4, GridUnitType.Star) });

            this.Children.Add(footView, 0, RowDefinitions.Count - 1);
            this.Children.Add(footViewBack, 0, RowDefinitions.Count - 1);

            AddFormulaInternal(m);
        }


        /// <summary>
        /// The data set is created first so FormulaModel(1) exists before both views bind to it.
        /// </summary>
        void AddFormulaInternal(FormulaSelectorItem Item)
        {
            LastItem = Item;

            modelChartControl.CreateAutoFormulaDataSet(Item.Model);

            secondFormulaView = new SkyPlotView(modelChartControl.FormulaModel(1));
            secondFormulaView.DrawMask = DrawFlags.DRAW_MODEL_UPDATED;
            Children.Add(secondFormulaView, 0, RowDefinitions.Count - 2);

            secondFormulaViewBack = new SkyPlotView(secondFormulaView.Model);
            secondFormulaViewBack.DrawMask = DrawFlags.DRAW_VIEW_PORT_UPDATED;
            Children.Add(secondFormulaViewBack, 0, RowDefinitions.Count - 2);
        }

        /// <summary>
        /// Returns early when the model already has this formula. With two panes the old second
        /// pane is removed and its row reused; with one, a row is inserted and the footer moved, as
        /// in AddFormula.
        /// </summary>
        void DoSelectFormula(FormulaSelectorItem Item)
        {
            LastItem = Item;

            if (modelChartControl.hasFormula(Item.Model))
                return;

            if (modelChartControl.FormulaCount > 1)
            {
                RemoveSecondView();
            }
            else
            {
                RowDefinitions.Insert(RowDefinitions.Count - 2, new RowDefinition() { Height = new GridLength(4, GridUnitType.Star) });

                this.Children.Add(footView, 0, RowDefinitions.Count - 1);
                this.Children.Add(footViewBack, 0, RowDefinitions.Count - 1);
            }

            AddFormulaInternal(Item);
        }
    }
}
