/*
 * Renders the grid's TextEditor as a native Android edit control, copying colors, font, size,
 * padding, single-line mode and alignment from the element when it is attached. Background and
 * single-line updates arrive through the element's own events, not through property notifications.
 * Focus drives the soft keyboard: gaining focus shows it. Losing focus hides it and runs
 * TextChangedCommand with the current text, so edits are committed when the field is left.
 */
using System;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using DevExpress.Mobile.Core;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.Internal.TextEditor), typeof(global::DevExpress.Mobile.DataGrid.Android.TextEditorRenderer))]

namespace DevExpress.Mobile.DataGrid.Android
{
    class TextEditorRenderer : EditorRenderer
    {
        /// <summary>
        /// Ensures the native FocusChange handler is added once per renderer, even when the element
        /// changes.
        /// </summary>
        bool isInititialized;

        DevExpress.Mobile.DataGrid.Internal.TextEditor TextElement
        {
            get { return Element as DataGrid.Internal.TextEditor; }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);

            // Unhooks the background handler from the previous element so its changes no longer
            // reach this renderer.
            if (e.OldElement != null)
            {
                DataGrid.Internal.TextEditor formsElement = e.OldElement as DataGrid.Internal.TextEditor;
                if (formsElement != null)
                {
                    formsElement.OnBackgroundChanged -= ElementBackgroundChanged;
                }
            }

            // Non-TextEditor elements, or a missing native control, get only the base renderer's
            // setup.
            if (TextElement == null || Control == null)
            {
                return;
            }

            Control.SetBackgroundColor(TextElement.BackgroundColor.ToAndroid());
            Control.SetTextColor(TextElement.FontColor.ToAndroid());
            Control.SetTypeface(TextElement.Font.ToTypeface(), TextElement.Font.ToTypeface().Style);
            // Size is in dip, so it scales with screen density.
            Control.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)TextElement.Font.FontSize);
            Control.SetCursorVisible(true);
            Control.SetPadding(0, 0, 0, 0);
            Control.SetSingleLine(TextElement.SingleLine);
            // Alignment is read from the element only at this point.
            Control.Gravity = CalculateGravity();
            TextElement.OnBackgroundChanged += ElementBackgroundChanged;
            TextElement.OnSingleLineChanged += ElementSingleLineChanged;
            if (!isInititialized)
            {
                Control.FocusChange += OnControlFocusChange;
                isInititialized = true;
            }
        }

        void ElementSingleLineChanged(object sender, EventArgs e)
        {
            Control.SetSingleLine(TextElement.SingleLine);
        }

        void ElementBackgroundChanged(object source, EventArgs arg)
        {
            // Skipped when no native control exists.
            if (Control == null)
            {
                return;
            }


            Control.SetBackgroundColor(TextElement.BackgroundColor.ToAndroid());
        }

        void OnControlFocusChange(object sender, FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                ShowKeyboard();
            }
            else
            {
                HideKeyboard();
                // CanExecute receives true while Execute receives the text, so a command must
                // accept both argument shapes.
                if (TextElement.TextChangedCommand != null && TextElement.TextChangedCommand.CanExecute(true))
                {
                    TextElement.TextChangedCommand.Execute(TextElement.Text);
                }

            }
        }

        void ShowKeyboard()
        {
            // Implicit asks for the keyboard as a side effect of focus rather than as an explicit
            // user request.
            var inputMethodManager = global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.InputMethodService) as global::Android.Views.InputMethods.InputMethodManager;
            inputMethodManager.ShowSoftInput(this.Control, global::Android.Views.InputMethods.ShowFlags.Implicit);
        }

        void HideKeyboard()
        {
            this.Context.HideKeyboard(this.Control);
        }

        /// <summary>
        /// Maps Forms alignment to Android gravity, sending Start and unmatched values to Start and
        /// Top. For example, Center horizontally and End vertically give CenterHorizontal | Bottom.
        /// </summary>
        GravityFlags CalculateGravity()
        {
            var gravity = GravityFlags.NoGravity;

            if (TextElement.HorizontalTextAlignment == Xamarin.Forms.TextAlignment.Center)
            {
                gravity |= GravityFlags.CenterHorizontal;
            }
            else if (TextElement.HorizontalTextAlignment == Xamarin.Forms.TextAlignment.End)
            {
                gravity |= GravityFlags.End;
            }
            else
            {
                gravity |= GravityFlags.Start;
            }

            if (TextElement.VerticalTextAlignment == Xamarin.Forms.TextAlignment.Center)
            {
                gravity |= GravityFlags.CenterVertical;
            }
            else if (TextElement.VerticalTextAlignment == Xamarin.Forms.TextAlignment.End)
            {
                gravity |= GravityFlags.Bottom;
            }
            else
            {
                gravity |= GravityFlags.Top;
            }

            return gravity;
        }
    }
}
