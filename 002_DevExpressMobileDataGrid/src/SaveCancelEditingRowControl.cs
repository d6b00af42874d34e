/*
 * A themed bar with "Cancel" and "Apply" labels, shown while a row is being edited. The labels
 * never receive touches themselves. Instead, a caller passes tap points to TapInsideControl, which
 * raises SaveClicked or CancelClicked depending on which label's bounds contain the point. Colours
 * and fonts come from the current theme's SaveCancelButtonsPanelCustomizer and are applied again
 * whenever ThemeManager reports a theme change. Hit tests report the SaveCancelButtonsPanel
 * element type wherever the point falls.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Theme;
using System;
using System.Linq;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    public class SaveCancelEditingRowControl : ContentView, IHitTestAccess, IThemeChangingHandler {
        public event EventHandler SaveClicked;
        public event EventHandler CancelClicked;

        Label saveText;
        Label cancelText;
        Grid innerGrid;
        public SaveCancelEditingRowControl() {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            innerGrid = new Grid();
            // Touches pass through the inner grid and its labels, so taps are acted on only
            // through TapInsideControl.
            innerGrid.InputTransparent = true;
            innerGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            innerGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            // A star column pushes both labels to the right. Cancel sits in auto column 1, a fixed
            // 20-unit gap fills column 2, and Apply sits in auto column 3.
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(20, GridUnitType.Absolute) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            // The one-unit bottom padding lets this control's own BackgroundColor, which
            // UpdateTheme sets to the theme border colour, show as a line beneath the inner grid.
            this.Padding = new Xamarin.Forms.Thickness(0, 0, 0, 1);
            this.Content = innerGrid;
            // CreateContent must run before UpdateTheme, because UpdateTheme dereferences both
            // labels.
            CreateContent();
            UpdateTheme();
            // Registers for theme-change notifications, which arrive through
            // IThemeChangingHandler.OnThemeChanged.
            ThemeManager.AddThemeChangedHandler(this);
        }
        void CreateContent() {
            cancelText = new Label();
            cancelText.Text = "Cancel";
            cancelText.VerticalOptions = LayoutOptions.FillAndExpand;
            cancelText.HorizontalOptions = LayoutOptions.FillAndExpand;
            cancelText.XAlign = TextAlignment.Center;
            cancelText.YAlign = TextAlignment.Center;
            innerGrid.Children.Add(cancelText, 1, 0);

            saveText = new Label();
            saveText.Text = "Apply";
            saveText.VerticalOptions = LayoutOptions.FillAndExpand;
            saveText.HorizontalOptions = LayoutOptions.FillAndExpand;
            saveText.XAlign = TextAlignment.Center;
            saveText.YAlign = TextAlignment.Center;
            innerGrid.Children.Add(saveText, 3, 0);
        }
        internal void UpdateContent() {
        }
        internal void UpdateTheme() {
            BackgroundColor = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.BorderColor;
            innerGrid.BackgroundColor = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.BackgroundColor;

            saveText.FontSize = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.Font.Size;
            saveText.TextColor = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.Font.Color;
            saveText.FontAttributes = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.Font.Attributes;

            cancelText.FontSize = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.Font.Size;
            cancelText.TextColor = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.Font.Color;
            cancelText.FontAttributes = ThemeManager.Theme.SaveCancelButtonsPanelCustomizer.Font.Attributes;
        }
        public void TapInsideControl(Point tapLocation) {
            // Label bounds are relative to the inner grid, so tapLocation must be in that
            // coordinate space. Apply is checked first, and a point inside neither label raises
            // nothing.
            if (saveText.Bounds.Contains(tapLocation)) {
                RaiseSaveClicked();
                return;
            }
            if (cancelText.Bounds.Contains(tapLocation)) {
                RaiseCancelClicked();
            }
        }
        void RaiseSaveClicked() {
            if (SaveClicked != null)
                SaveClicked(this, EventArgs.Empty);
        }
        void RaiseCancelClicked() {
            if (CancelClicked != null)
                CancelClicked(this, EventArgs.Empty);
        }
        void IThemeChangingHandler.OnThemeChanged() {
            UpdateTheme();
        }
        #region IHitTestAccess
        GridHitInfo IHitTestAccess.HitTest(Point location) {
            // The result does not depend on the location, so it names the panel but not which
            // label was hit.
            return new GridHitInfo(this, location, int.MinValue, null, null, GridElementType.SaveCancelButtonsPanel);
        }
        #endregion
    }
}
