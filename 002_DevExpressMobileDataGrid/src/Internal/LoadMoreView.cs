/*
 * Shows the grid's load-more row: LoadMoreView is a centered spinner and localized caption, and
 * LoadMoreScrollElement places it in the scroll layout and starts loading. StartLoadMore marks
 * loading, raises LoadMoreStart and runs LoadMoreCommand; the flag stays set until StopLoadMore.
 * The view re-applies theme colors, font and placement through UpdateTheme when its height or
 * allocated size changes, or when the element asks for it.
 */
using System;

namespace DevExpress.Mobile.DataGrid.Internal {
    using DevExpress.Mobile.DataGrid.Localization;
    using DevExpress.Mobile.DataGrid.Theme;
    using Xamarin.Forms;
	using System.Windows.Input;
	public class LoadMoreScrollElement : ScrollElement {
        private readonly LoadMoreView loadMoreView;
        public event EventHandler LoadMoreStart;
        public override View View {
            get {
                return loadMoreView;
            }
        }
        public override Size Bounds {
            get {
                return loadMoreView.ContentSize;
            }
        }
        public bool ShowLoadMore { get; set; }
        public ICommand LoadMoreCommand { get; set; }
        /// <summary>
        /// Only StartLoadMore and StopLoadMore change this, since the setter is private.
        /// </summary>
        public bool LoadMoreInProcess { get; private set; }
        public LoadMoreScrollElement(LoadMoreView loadMoreView, LayoutAlignment alignment)
			: base(alignment) {
            this.loadMoreView = loadMoreView;
			LoadMoreInProcess = false;
        }
        public void SetHeight(double newValue) {
            loadMoreView.SetHeight(newValue);
        }
        public void UpdateTheme() { 
            loadMoreView.UpdateTheme();
        }
		public void StartLoadMore() {
			// The flag is set before the event and the command run, so their handlers already see
			// LoadMoreInProcess as true.
			LoadMoreInProcess = true;
			if (LoadMoreStart != null)
				LoadMoreStart(this, EventArgs.Empty);
			if (LoadMoreCommand != null)
				LoadMoreCommand.Execute(null);
		}
		public void StopLoadMore() {
			LoadMoreInProcess = false;
		}
    }
    public class LoadMoreView : ContentView {
        private ActivityIndicator activityIndicator;
        private Size size;
		private LabelControl loadMoreText;
        private ThemeBase CurrentTheme { get { return ThemeManager.Theme; } }
        public Size ContentSize { get; private set; }
		public LoadMoreView(double rowHeight) {
            // UpdateTheme at the end of the constructor replaces this with the theme's border
            // color.
            BackgroundColor = Color.Blue;
            // ContentSize keeps a width of 100; UpdateTheme uses only its height and takes the
            // width from the view's Bounds.
            ContentSize = new Size(100, rowHeight);
            Init();
			UpdateTheme();
        }
        private void Init() {
            // No ActivityIndicator exists on Windows Phone, so each later use of it checks the
            // platform or null.
            if(Device.OS != TargetPlatform.WinPhone) {
                activityIndicator = new ActivityIndicator();
            }
            LabelControl label = new LabelControl();
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.Center;
            label.LabelText = GetLoadMoreText();
			loadMoreText = label;
			Grid rootGrid = new Grid();
            rootGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Star rows and columns around auto-sized ones center the spinner (column 1) and the
            // caption (column 2) side by side in the middle row.
            rootGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1f, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            rootGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1f, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            if(Device.OS != TargetPlatform.WinPhone) {
                rootGrid.Children.Add(activityIndicator, 1, 1);
            }
            rootGrid.Children.Add(loadMoreText, 2, 1);
			StartIndicator();
			Content = new SimplyCellView() { Content = rootGrid };
        }
        private string GetLoadMoreText() {
            string text = GridLocalizer.GetString(GridStringId.LoadMore_Row_Label);
            // "Load more" becomes "Load more...", while text that already ends in "..." is kept as
            // it is.
            if(!text.EndsWith("...")) {
                text += "...";
            }
            return text;
        }
        private void StartIndicator() {
			if (activityIndicator != null)
				activityIndicator.IsRunning = true;
		}
        private void CustomizeAndLocateItem(View item, Rectangle itemRect) {
            ILoadMoreViewCustomizer loadMoreCustomizer = CurrentTheme.LoadMoreViewCustomizer;
            if(Device.OS != TargetPlatform.WinPhone) {
                activityIndicator.Color = loadMoreCustomizer.ActivityViewColor;
            }
            item.BackgroundColor = loadMoreCustomizer.BorderColor;
			// The cast needs item to be a LoadMoreView; UpdateTheme passes this.
			LoadMoreView loadMoreView = (LoadMoreView)item;
			loadMoreView.Content.BackgroundColor = loadMoreCustomizer.BackgroundColor;
            loadMoreCustomizer.Font.ApplyToLabel(loadMoreText);
			loadMoreCustomizer.LocateViewInRow(loadMoreView.Content, itemRect);
			InvalidateLayout();
        }
        protected override void OnSizeAllocated(double width, double height) {
            // A repeated allocation of the same size skips both the base layout and re-theming.
            // Because size starts at 0 by 0, a first allocation of 0 by 0 is skipped as well.
            if(size.Width == width && size.Height == height) {
                return;
            }
            size = new Size(width, height);
            base.OnSizeAllocated(width, height);
			UpdateTheme();
        }
        public void SetHeight(double value) {
			ContentSize = new Size(100, value);
            UpdateTheme();
        }
        public void UpdateTheme() {
			// With a Bounds width of 320 and a ContentSize height of 44, the content is placed in
			// Rectangle(0, 0, 320, 44).
			CustomizeAndLocateItem(this, new Rectangle(0, 0, Bounds.Width, ContentSize.Height));
        }
    }
}
