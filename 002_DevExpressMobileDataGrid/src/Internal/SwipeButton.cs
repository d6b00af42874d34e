/*
 * A swipe action button that shows its info's caption as a centered, non-wrapping label on the
 * info's background color, and reports its widths to a layout calculator.
 */
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid.Theme;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class SwipeButton : ContentView, ILayoutCalculatorItem {
		double actualWidth;
		double requiredWidth;
		/// <summary>
		/// The calculator reads Width as the required width, first taken from the info, and writes
		/// back ActualWidth, which starts at 0 and is exposed publicly only for reading; MinWidth
		/// is fixed at 0.
		/// </summary>
		double ILayoutCalculatorItem.Width { get { return requiredWidth; } set { requiredWidth = value; } }
		public double ActualWidth { get { return actualWidth; } }
		double ILayoutCalculatorItem.MinWidth { get { return 0; } }
		double ILayoutCalculatorItem.ActualWidth { get { return actualWidth; } set { actualWidth = value; } }
		public SwipeButtonInfo ButtonInfo { get; set; }
		public SwipeButton(SwipeButtonInfo buttonInfo) {
			ButtonInfo = buttonInfo;
			actualWidth = 0;
			requiredWidth = buttonInfo.Width;
			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			Label label = new Label();
			ThemeManager.Theme.CellCustomizer.Font.ApplyToLabel(label);
			label.Text = buttonInfo.Caption;
			label.LineBreakMode = LineBreakMode.NoWrap;
			label.TextColor = buttonInfo.TextColor;
			label.VerticalOptions = LayoutOptions.CenterAndExpand;
			label.HorizontalOptions = LayoutOptions.CenterAndExpand;
			Content = label;
			BackgroundColor = buttonInfo.BackgroundColor;
		}
	}
}
