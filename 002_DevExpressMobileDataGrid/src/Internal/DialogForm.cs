/*
 * Hosts a dialog made of a caption, a swappable content view and OK/Cancel buttons, and reports
 * button presses through OnDonePressed and OnCancelPressed with the form itself as sender.
 * DialogStyle picks between a centred Popup layout that uses the XAML-declared buttonOk and
 * buttonCancel, and a FullScreen layout that fills its parent and shows two code-built buttons
 * inside the caption grid. Theme colours depend on the style, so UpdateStyle either reapplies the
 * theme at once or sets needApplyTheme. Show then refreshes the button texts and applies any
 * pending theme before making the form visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.Mobile.DataGrid.Theme;
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Internal {
	public partial class DialogForm : ContentView {
		/// <summary>
		/// Stays true while the constructor runs, so the DialogStyle assignment there only marks
		/// the theme as pending instead of applying it.
		/// </summary>
		bool isInitialising = true;
		/// <summary>
		/// Set whenever the theme colours may be stale; Show checks it and ApplyTheme clears it.
		/// </summary>
		bool needApplyTheme = true;
		DialogFormStyle style;
		/// <summary>
		/// Caption-panel buttons for the FullScreen style; they are built in code and wired to the
		/// same click handlers as the XAML buttons.
		/// </summary>
		readonly Button buttonCancelTop;
		readonly Button buttonOkTop;

		public event EventHandler OnDonePressed;
		public event EventHandler OnCancelPressed;
		public DialogFormStyle DialogStyle {
			get { return style; }
			// The setter always reruns UpdateStyle, even when the value is unchanged.
			set {
				style = value;
				UpdateStyle();
			}
		}
		ThemeBase CurrentTheme { get { return ThemeManager.Theme; } }
		public View DialogContent {
			get { return dialogContentContainer.Content; }
			set { dialogContentContainer.Content = value; }
		}
		public string Caption {
			set { labelCaption.Text = value; }
		}
		public DialogForm() {
			isInitialising = true;
			InitializeComponent();
			// These buttons must exist before DialogStyle is set below, because UpdateStyle shows,
			// hides and moves them.
			this.buttonCancelTop = new Button { BorderRadius = 0 };
			this.buttonCancelTop.Clicked += buttonCancel_Clicked;
			this.buttonOkTop = new Button { BorderRadius = 0 };
			this.buttonOkTop.Clicked += buttonOk_Clicked;
			DialogStyle = DialogFormStyle.Popup;
			isInitialising = false;
			needApplyTheme = true;
		}
		public void ApplyTheme() {			
			// Both styles share the caption font size and the panel padding; only the colours and
			// the caption font attributes differ per style.
			IDialogFormCustomizer settings = CurrentTheme.DialogFormCustomizer;
			labelCaption.FontSize = settings.CaptionFont.Size;
			switch (DialogStyle) {
				case DialogFormStyle.Popup:
					stack.BackgroundColor = settings.BackgroundColor;
					this.captionPanel.BindingContext = this.captionPanel;
					captionPanel.BackgroundColor = settings.CaptionBackgroundColor;
					captionBorderPanel.BackgroundColor = settings.CaptionBackgroundColor;
					labelCaption.FontAttributes = settings.CaptionFont.Attributes;
					labelCaption.TextColor = settings.CaptionFont.Color;
					break;
				case DialogFormStyle.FullScreen:
					stack.BackgroundColor = settings.FullScreenBackgroundColor;
					captionPanel.BackgroundColor = settings.FullScreenBackgroundColor;
					// Popup reuses the caption background for the border, while FullScreen has its
					// own border colour.
					captionBorderPanel.BackgroundColor = settings.FullScreenBorderColor;
					labelCaption.FontAttributes = settings.FullScreenCaptionFont.Attributes;
					labelCaption.TextColor = settings.FullScreenCaptionFont.Color;
					break;
			}
			contentContainerPanel.Padding = settings.PanelPadding;
			needApplyTheme = false;
		}
		public void Localize() {
			string okText = GridLocalizer.GetString(GridStringId.DialogForm_ButtonOk), cancelText = GridLocalizer.GetString(GridStringId.DialogForm_ButtonCancel);
			buttonOk.Text = okText;
			buttonCancel.Text = cancelText;
			buttonOkTop.Text = okText;
			buttonCancelTop.Text = cancelText;
		}		
		public void Show() {
			// Texts are reloaded on every Show, so a changed localizer takes effect; the theme is
			// applied only when it is marked pending.
			Localize();
			if(needApplyTheme)
				ApplyTheme();
			IsVisible = true;
		}
		public void Hide() {
			IsVisible = false;
		}
		void buttonCancel_Clicked(object sender, EventArgs e) {
			if (OnCancelPressed != null)
				OnCancelPressed(this, EventArgs.Empty);
		}
		void buttonOk_Clicked(object sender, EventArgs e) {
			if(OnDonePressed != null)
				OnDonePressed(this, EventArgs.Empty);
		}
		void UpdateStyle() {
			switch (DialogStyle) {
				case DialogFormStyle.Popup:
					this.HorizontalOptions = LayoutOptions.Center;
					this.VerticalOptions = LayoutOptions.Center;
					stack.HorizontalOptions = LayoutOptions.Center;
					stack.VerticalOptions = LayoutOptions.Center;
					buttonCancelTop.IsVisible = false;
					buttonOkTop.IsVisible = false;
					captionPanelGrid.Children.Remove(buttonOkTop);
					captionPanelGrid.Children.Remove(buttonCancelTop);
					buttonCancel.IsVisible = true;
					buttonOk.IsVisible = true;
					break;
				case DialogFormStyle.FullScreen:
					this.HorizontalOptions = LayoutOptions.FillAndExpand;
					this.VerticalOptions = LayoutOptions.FillAndExpand;
					stack.HorizontalOptions = LayoutOptions.FillAndExpand;
					stack.VerticalOptions = LayoutOptions.FillAndExpand;
					buttonCancelTop.IsVisible = true;
					buttonOkTop.IsVisible = true;
					// The Contains checks keep repeated FullScreen assignments from adding the
					// buttons twice; Cancel goes to column 0 and OK to column 2 of row 0.
					if (!captionPanelGrid.Children.Contains(buttonOkTop))
						captionPanelGrid.Children.Add(buttonOkTop, 2, 0);
					if (!captionPanelGrid.Children.Contains(buttonCancelTop))
						captionPanelGrid.Children.Add(buttonCancelTop, 0, 0);
					buttonCancel.IsVisible = false;
					buttonOk.IsVisible = false;
					break;
			}
			// A visible form is restyled at once; otherwise the theme waits for the next Show.
			if(!isInitialising && IsVisible) {
				ApplyTheme();
			} else {
				needApplyTheme = true;
			}
		}
	}
}
