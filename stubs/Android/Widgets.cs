// Stand-in for Android.Graphics, Android.Widget, Android.Text and Android.Webkit of Mono.Android:
// the members 004 calls. Widgets keep their text, colours and state; nothing is drawn.
using System;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using PhoneHost;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public Color(byte r, byte g, byte b, byte a)
		{
			argb = (a << 24) | (r << 16) | (g << 8) | b;
		}

		public static readonly Color Transparent = new Color(0);

		public byte A { get { return (byte)(argb >> 24); } }
		public byte R { get { return (byte)(argb >> 16); } }
		public byte G { get { return (byte)(argb >> 8); } }
		public byte B { get { return (byte)argb; } }

		public int ToArgb()
		{
			return argb;
		}
	}

	[Flags]
	public enum PaintFlags
	{
		UnderlineText = 8,
		StrikeThruText = 16,
	}

	[Flags]
	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3,
	}

	public sealed class Typeface : Java.Lang.Object
	{
		public Typeface(string family, TypefaceStyle style)
		{
			Family = family;
			Style = style;
		}

		internal string Family { get; private set; }
		public TypefaceStyle Style { get; private set; }
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }
	}

	public class RectF : Java.Lang.Object
	{
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
	}

	public class GradientDrawable : Drawable
	{
		public GradientDrawable(Orientation orientation, int[] colors)
		{
			GradientOrientation = orientation;
			Colors = colors;
		}

		internal Orientation GradientOrientation { get; private set; }
		internal int[] Colors { get; private set; }

		public enum Orientation
		{
			TopBottom,
			LeftRight,
		}
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable(Shapes.Shape shape)
		{
			Shape = shape;
			Paint = new Paint();
		}

		internal Shapes.Shape Shape { get; private set; }
		public Paint Paint { get; private set; }
	}

	public enum ClipDrawableOrientation
	{
		Horizontal = 1,
		Vertical = 2,
	}

	public class ClipDrawable : Drawable
	{
		public ClipDrawable(Drawable drawable, GravityFlags gravity, ClipDrawableOrientation orientation)
		{
			// Gravity and orientation are dropped here, unlike Android, which uses them to clip
			// the drawable by its level.
			Drawable = drawable;
		}

		internal Drawable Drawable { get; private set; }
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object
	{
	}

	public class RoundRectShape : Shape
	{
		public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
		{
		}
	}
}

namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence
	{
	}

	/// <summary>Text with its markup; ToString gives the text a screen shows.</summary>
	public sealed class SpannedString : Java.Lang.Object, ISpanned
	{
		readonly string text;

		internal SpannedString(string text, string markup)
		{
			this.text = text;
			Markup = markup;
		}

		internal string Markup { get; private set; }

		public override string ToString()
		{
			return text;
		}
	}

	public static class Html
	{
		public static ISpanned FromHtml(string source)
		{
			// Only strips every tag and decodes four entities, unlike Android, which turns tags
			// such as br and p into line breaks and styling spans.
			string text = Regex.Replace(source ?? "", "<[^>]*>", "");
			text = text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&amp;", "&");
			return new SpannedString(text, source);
		}
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod
	{
	}

	public sealed class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static readonly IMovementMethod Instance = new LinkMovementMethod();
	}
}

namespace Android.Widget
{
	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}

	public sealed class Toast : Java.Lang.Object
	{
		readonly string text;

		Toast(string text)
		{
			this.text = text;
		}

		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			return new Toast(text);
		}

		public void Show()
		{
			// Nothing appears on screen; the text goes to Phone.Print instead of showing as a
			// timed popup as on Android.
			Phone.Print("toast: " + text);
		}
	}

	public class TextView : View
	{
		Java.Lang.ICharSequence text;

		public TextView(Context context) : base(context)
		{
		}

		public string Text
		{
			get { return text == null ? "" : text.ToString(); }
			set { text = new Java.Lang.String(value); }
		}

		public Java.Lang.ICharSequence TextFormatted
		{
			get { return text; }
			set { text = value; }
		}

		public IMovementMethod MovementMethod { get; set; }
		public PaintFlags PaintFlags { get; set; }
		public GravityFlags Gravity { get; set; }
		public ColorStateList HintTextColors { get; private set; }
		internal Color TextColor { get; private set; }
		internal float TextSize { get; private set; }
		internal Typeface Typeface { get; private set; }
		internal bool SingleLine { get; private set; }

		public void SetText(Java.Lang.ICharSequence text, BufferType type)
		{
			this.text = text;
		}

		public void SetTextColor(Color color)
		{
			TextColor = color;
		}

		public void SetHintTextColor(ColorStateList colors)
		{
			HintTextColors = colors;
		}

		public void SetHintTextColor(Color color)
		{
			HintTextColors = new ColorStateList(color);
		}

		public void SetTextSize(ComplexUnitType unit, float size)
		{
			// The unit is ignored and the size is stored as given, unlike Android, which converts
			// the size by its unit before applying it.
			TextSize = size;
		}

		public void SetTypeface(Typeface tf, TypefaceStyle style)
		{
			// The style argument is ignored here, unlike Android, which applies it to the
			// typeface, faking bold or italic when needed.
			Typeface = tf;
		}

		public void SetSingleLine(bool singleLine)
		{
			SingleLine = singleLine;
		}

		public void SetCursorVisible(bool visible)
		{
		}

		public enum BufferType
		{
			Normal,
			Spannable,
			Editable,
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height, float weight) : base(width, height)
			{
				Weight = weight;
			}

			public float Weight { get; set; }
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
		{
		}

		public int Progress { get; set; }
		public Drawable ProgressDrawable { get; set; }
	}

	/// <summary>A popup menu anchored to a view: the host shows its items and picks one.</summary>
	public class PopupMenu : Java.Lang.Object
	{
		readonly Menu menu = new Menu();

		public PopupMenu(Context context, View anchor)
		{
		}

		public IMenu Menu
		{
			get { return menu; }
		}

		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
		public event EventHandler<DismissEventArgs> DismissEvent;

		public void Show()
		{
			Phone.ShowDialog(this);
		}

		public void Dismiss()
		{
			Phone.CloseDialog(this);
			var handler = DismissEvent;
			if (handler != null)
				handler(this, new DismissEventArgs());
		}

		internal System.Collections.Generic.IEnumerable<string> Titles
		{
			get
			{
				foreach (MenuItem item in menu.Items)
					if (item.IsVisible)
						yield return item.Title;
			}
		}

		/// <summary>The user picks an item by its title: the menu reports the click and closes.</summary>
		internal bool Pick(string title)
		{
			foreach (MenuItem item in menu.Items)
			{
				if (item.IsVisible && item.IsEnabled && item.Title == title)
				{
					var handler = MenuItemClick;
					if (handler != null)
						handler(this, new MenuItemClickEventArgs(item));
					Dismiss();
					return true;
				}
			}
			return false;
		}

		public class MenuItemClickEventArgs : EventArgs
		{
			internal MenuItemClickEventArgs(IMenuItem item)
			{
				Item = item;
			}

			public IMenuItem Item { get; private set; }
		}

		public class DismissEventArgs : EventArgs
		{
		}
	}
}

namespace Android.Webkit
{
	/// <summary>A web view that keeps what it was asked to load.</summary>
	public class WebView : ViewGroup
	{
		public WebView(Context context) : base(context)
		{
		}

		internal string Url { get; private set; }
		internal string Data { get; private set; }

		public void SetInitialScale(int scaleInPercent)
		{
		}

		public bool ZoomBy(float zoomFactor)
		{
			return true;
		}

		public void LoadUrl(string url)
		{
			Url = url;
			Data = null;
		}

		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Url = baseUrl;
			Data = data;
		}
	}
}
