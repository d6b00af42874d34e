// Stand-in for Xamarin.Forms.Platform.Android: FormsApplicationActivity, Forms.Init, the renderer
// bases 004 derives from, ElementChangedEventArgs and the ToAndroid-style extensions. Renderers
// keep their element and native control and call the project's overrides the way the Android
// platform does; PhoneHost.Platform makes them for the elements on screen. Nothing is drawn.
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneHost;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using Color = Xamarin.Forms.Color;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static bool IsInitialized { get; private set; }

		/// <summary>Installs the phone as Xamarin.Forms' platform (main thread, timers, screen).</summary>
		public static void Init(Context activity, Bundle bundle)
		{
			// The activity and bundle are ignored here; the real Forms.Init sets Xamarin.Forms up
			// on that activity.
			PhoneHost.Platform.Install();
			IsInitialized = true;
		}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}
}

namespace Xamarin.Forms.Platform
{
	/// <summary>The platform library's generated resource ids, which the app's Resource updates.</summary>
	public partial class Resource
	{
		public partial class String
		{
			public static int ApplicationName;
			public static int Hello;
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsApplicationActivity : Activity
	{
		Application application;
		bool paused;

		public void LoadApplication(Application application)
		{
			this.application = application;
			Application.SetCurrentApplication(application);
			PhoneHost.Platform.Show(this, application);
		}

		protected override void OnStart()
		{
			base.OnStart();
			if (application != null && !paused)
				application.SendStart();
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (application != null && paused)
				application.SendResume();
			paused = false;
		}

		protected override void OnPause()
		{
			base.OnPause();
			paused = true;
			if (application != null)
				application.SendSleep();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			PhoneHost.Platform.Clear(this);
		}

		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			return base.OnKeyDown(keyCode, e);
		}

		internal override void OnBackPressed()
		{
			if (PhoneHost.Platform.SendBackButtonPressed())
				return;
			base.OnBackPressed();
		}
	}

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement(VisualElement element);
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; private set; }
		public TElement NewElement { get; private set; }
	}

	public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
	{
		public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
		{
		}
	}

	/// <summary>
	/// A renderer is a native ViewGroup for an element: SetElement keeps it, calls
	/// OnElementChanged and then OnElementPropertyChanged for each change of the element.
	/// </summary>
	public class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
	{
		public VisualElementRenderer() : base(Phone.CurrentActivity)
		{
			// AutoPackage has no effect in this stub, so child elements get no renderers from it,
			// whereas in Xamarin.Forms a true AutoPackage has a packager build renderers for the
			// element's children.
			AutoPackage = true;
		}

		public TElement Element { get; private set; }

		protected bool AutoPackage { get; set; }

		VisualElement IVisualElementRenderer.Element
		{
			get { return Element; }
		}

		AView IVisualElementRenderer.View
		{
			get { return this; }
		}

		void IVisualElementRenderer.SetElement(VisualElement element)
		{
			SetElement((TElement)element);
		}

		public void SetElement(TElement element)
		{
			TElement oldElement = Element;
			if (oldElement != null)
				oldElement.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
				element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
		{
		}

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Element != null)
				Element.PropertyChanged -= OnElementPropertyChanged;
			base.Dispose(disposing);
		}
	}

	public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
	{
		public TNativeView Control { get; private set; }

		protected void SetNativeControl(TNativeView control)
		{
			if (Control != null)
				RemoveView(Control);
			Control = control;
			AddView(control);
			control.Layout(0, 0, Width, Height);
		}

		internal override void OnLayout(int width, int height)
		{
			if (Control != null)
				Control.Layout(0, 0, width, height);
		}
	}

	public class BoxRenderer : VisualElementRenderer<BoxView>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
		{
			base.OnElementChanged(e);
			// The colour is set only when the element changes, so a later Color change is not
			// applied, unlike Xamarin.Forms' BoxRenderer, which follows it.
			if (e.NewElement != null)
				SetBackgroundColor(e.NewElement.Color.ToAndroid(Color.Transparent));
		}
	}

	public class LabelRenderer : ViewRenderer<Label, TextView>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			if (Control == null)
				SetNativeControl(new TextView(Context));
			UpdateText();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Label.TextProperty.PropertyName || e.PropertyName == Label.FormattedTextProperty.PropertyName)
				UpdateText();
		}

		/// <summary>
		/// Only the text reaches the control; the label's colour, font and alignment are not
		/// applied here, as Xamarin.Forms' LabelRenderer does.
		/// </summary>
		void UpdateText()
		{
			if (Element.FormattedText != null)
				Control.TextFormatted = Element.FormattedText.ToAttributed(Element.ToFont(), Element.TextColor, Control);
			else
				Control.Text = Element.Text;
		}
	}

	public class PickerRenderer : ViewRenderer<Picker, EditText>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);
			if (Control == null)
				SetNativeControl(new EditText(Context));
			UpdatePicker();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Picker.SelectedIndexProperty.PropertyName || e.PropertyName == Picker.TitleProperty.PropertyName)
				UpdatePicker();
		}

		/// <summary>
		/// The picker here only shows the selected item's text: tapping opens no list, and a change
		/// of Items alone does not refresh it, unlike Xamarin.Forms.
		/// </summary>
		void UpdatePicker()
		{
			int index = Element.SelectedIndex;
			Control.Text = index >= 0 && Element.Items != null && index < Element.Items.Count ? Element.Items[index] : null;
		}
	}

	public class SwitchRenderer : ViewRenderer<Switch, global::Android.Support.V7.Widget.SwitchCompat>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
		{
			base.OnElementChanged(e);
			if (Control == null)
				SetNativeControl(new global::Android.Support.V7.Widget.SwitchCompat(Context));
			// Only the element's value goes to the control; toggling the control does not set
			// IsToggled here, whereas Xamarin.Forms' SwitchRenderer listens to the control's
			// CheckedChange.
			Control.Checked = Element.IsToggled;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Switch.IsToggledProperty.PropertyName)
				Control.Checked = Element.IsToggled;
		}
	}

	public class EditorRenderer : ViewRenderer<Editor, EditText>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);
			if (Control == null)
				SetNativeControl(new EditText(Context));
			// Text flows only from element to control; typing in the EditText does not update
			// Editor.Text here, unlike Xamarin.Forms.
			Control.Text = Element.Text;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Editor.TextProperty.PropertyName && Control.Text != Element.Text)
				Control.Text = Element.Text;
		}
	}

	/// <summary>
	/// A scroll view: it takes the touches that reach it and a vertical drag scrolls its content
	/// (through OverScrollBy, as Android's);
	/// scrolling, by touch or by the element's ScrollToAsync, tells the element the new position.
	/// </summary>
	public class ScrollViewRenderer : ViewGroup, IVisualElementRenderer
	{
		float lastY;

		public ScrollViewRenderer() : base(Phone.CurrentActivity)
		{
		}

		public VisualElement Element { get; private set; }

		AView IVisualElementRenderer.View
		{
			get { return this; }
		}

		public void SetElement(VisualElement element)
		{
			VisualElement oldElement = Element;
			if (oldElement is IScrollViewController)
				((IScrollViewController)oldElement).ScrollToRequested -= OnScrollToRequested;
			Element = element;
			if (element is IScrollViewController)
				((IScrollViewController)element).ScrollToRequested += OnScrollToRequested;
			OnElementChanged(new VisualElementChangedEventArgs(oldElement, element));
		}

		protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
		{
		}

		void OnScrollToRequested(object sender, ScrollToRequestedEventArgs e)
		{
			var controller = (IScrollViewController)Element;
			Point position = e.Mode == ScrollToMode.Element ? controller.GetScrollPositionForElement((VisualElement)e.Element, e.Position) : new Point(e.ScrollX, e.ScrollY);
			ScrollTo((int)Math.Round(position.X * Phone.Density), (int)Math.Round(position.Y * Phone.Density));
			controller.SendScrollFinished();
		}

		/// <summary>As Android's: the position stays within the content (none when it fits).</summary>
		public void ScrollTo(int x, int y)
		{
			var scrollView = Element as ScrollView;
			if (scrollView != null)
			{
				x = Math.Max(0, Math.Min(x, (int)(scrollView.ContentSize.Width * Phone.Density) - Width));
				y = Math.Max(0, Math.Min(y, (int)(scrollView.ContentSize.Height * Phone.Density) - Height));
			}
			ScrollToPixels(x, y);
		}

		public void SmoothScrollTo(int x, int y)
		{
			// Jumps at once; Android's SmoothScrollTo animates the scroll.
			ScrollTo(x, y);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Move)
			{
				var scrollView = Element as ScrollView;
				int range = scrollView == null ? 0 : (int)(scrollView.ContentSize.Height * Phone.Density) - Height;
				OverScrollBy(0, (int)(lastY - e.GetY()), ScrollX, ScrollY, 0, Math.Max(0, range), 0, 0, true);
			}
			lastY = e.GetY();
			return true;
		}

		protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
		{
			base.OnScrollChanged(l, t, oldl, oldt);
			var controller = Element as IScrollViewController;
			if (controller != null)
				controller.SetScrolledPosition(l / Phone.Density, t / Phone.Density);
		}
	}

	public class MasterDetailRenderer : global::Android.Support.V4.Widget.DrawerLayout, IVisualElementRenderer
	{
		public MasterDetailRenderer() : base(Phone.CurrentActivity)
		{
		}

		public VisualElement Element { get; private set; }

		AView IVisualElementRenderer.View
		{
			get { return this; }
		}

		public void SetElement(VisualElement element)
		{
			// Only the element is kept: there is no OnElementChanged call and no master or detail
			// views, which Xamarin.Forms' renderer builds from the element.
			Element = element;
		}
	}

	public static class ColorExtensions
	{
		public static AColor ToAndroid(this Color self)
		{
			return new AColor((byte)(self.R * 255), (byte)(self.G * 255), (byte)(self.B * 255), (byte)(self.A * 255));
		}

		public static AColor ToAndroid(this Color self, Color defaultColor)
		{
			return self.IsDefault ? defaultColor.ToAndroid() : self.ToAndroid();
		}
	}

	public static class FontExtensions
	{
		public static Typeface ToTypeface(this Font self)
		{
			TypefaceStyle style = TypefaceStyle.Normal;
			if ((self.FontAttributes & FontAttributes.Bold) != 0)
				style |= TypefaceStyle.Bold;
			if ((self.FontAttributes & FontAttributes.Italic) != 0)
				style |= TypefaceStyle.Italic;
			return new Typeface(self.FontFamily, style);
		}

		internal static Font ToFont(this Label label)
		{
			return Font.OfSize(label.FontFamily, label.FontSize).WithAttributes(label.FontAttributes);
		}
	}

	public static class FormattedStringExtensions
	{
		/// <summary>The spans' texts joined; fonts and colours are not drawn.</summary>
		public static Java.Lang.ICharSequence ToAttributed(this FormattedString formattedString, Font defaultFont, Color defaultForegroundColor, TextView view)
		{
			return new Java.Lang.String(formattedString == null ? "" : formattedString.ToString());
		}
	}

	public static class ContextExtensions
	{
		public static void HideKeyboard(this Context self, AView view)
		{
			global::Android.Views.InputMethods.InputMethodManager.Instance.HideSoftInput();
		}
	}
}

namespace Android.Support.V4.Widget
{
	public class DrawerLayout : ViewGroup
	{
		public DrawerLayout(Context context) : base(context)
		{
		}
	}
}

namespace Android.Support.V4.View
{
	public static class ViewCompat
	{
	}
}

namespace Android.Support.V7.Widget
{
	public class SwitchCompat : TextView
	{
		public SwitchCompat(Context context) : base(context)
		{
		}

		public string TextOn { get; set; }
		public string TextOff { get; set; }
		public bool Checked { get; set; }
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
	}
}

namespace Android.Text.Util
{
	public static class Linkify
	{
	}
}
