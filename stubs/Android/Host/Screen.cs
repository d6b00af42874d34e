// Stand-in for the phone's screen: what the visible page shows, as text, and where its views are.
// Plots are shown by the texts their models draw (a render context that keeps DrawText calls), or
// drawn by OxyPlot.Core's SvgExporter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using OxyPlot;
using Xamarin.Forms;
using PlotView = OxyPlot.Xamarin.Forms.PlotView;
using Element = Xamarin.Forms.Element;
using HorizontalAlignment = OxyPlot.HorizontalAlignment;
using VerticalAlignment = OxyPlot.VerticalAlignment;

namespace PhoneHost
{
	static class Screen
	{
		/// <summary>The dialog on top, else the page title, its toolbar items, then the visible views' texts in order.</summary>
		public static string Show()
		{
			Page page = Platform.VisiblePage;
			if (page == null)
				return "(no page)";
			var text = new StringBuilder();
			text.Append("page: ").Append(page.Title);
			if (page.ToolbarItems.Count > 0)
				text.Append("\n  toolbar: ").Append(string.Join(" ", page.ToolbarItems.Select(item => "[" + item.Text + "]")));
			int entries = 0, switches = 0;
			string buttons = null;
			// Each view's text; the views in a grid row (or the grid's headers) make one line.
			var texts = new List<Tuple<VisualElement, string, RowContainerBase>>();
			foreach (VisualElement view in Visible(page))
			{
				string line = null;
				if (view is Button)
					line = "(" + ((Button)view).Text + (view.IsEnabled ? "" : ": disabled") + ")";
				else if (view is Label)
				{
					line = LabelText((Label)view);
					// A tappable one-line label shows as a button does.
					if (!string.IsNullOrEmpty(line) && line.IndexOf('\n') < 0 && IsTappable(view))
						line = "(" + line + ")";
				}
				else if (view is Entry)
				{
					var entry = (Entry)view;
					entries++;
					line = "entry " + entries + ": " + (string.IsNullOrEmpty(entry.Text) ? "<" + entry.Placeholder + ">" : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text);
				}
				else if (view is Editor)
					line = "entry " + (++entries) + ": " + ((Editor)view).Text;
				else if (view is Switch)
					line = "switch " + (++switches) + ": " + (((Switch)view).IsToggled ? "on" : "off");
				else if (view is WebView)
					line = WebText(((WebView)view).Source);
				else if (view is ListView)
					line = string.Join("\n", ListItems((ListView)view).Select(item => "- " + item));
				else if (view is PlotView)
					line = string.Join("  ", PlotLines((PlotView)view));
				if (!string.IsNullOrEmpty(line))
					texts.Add(Tuple.Create(view, line.Replace("\r", ""), RowOf(view)));
			}
			var rows = new HashSet<RowContainerBase>();
			foreach (Tuple<VisualElement, string, RowContainerBase> item in texts)
			{
				string line = item.Item2;
				RowContainerBase row = item.Item3;
				if (row != null)
				{
					if (!rows.Add(row))
						continue;
					var cells = texts.Where(t => t.Item3 == row).OrderBy(t => Bounds(t.Item1).X).Select(t => t.Item2.Replace("\n", " "));
					line = (row is VirtualRowContainer ? "row " + (((VirtualRowContainer)row).RowHandle + 1) : "header") + ": " + string.Join(" | ", cells);
				}
				else if (line.StartsWith("(") && line.EndsWith(")"))
				{
					// Buttons side by side make one line.
					buttons = (buttons == null ? "" : buttons + " ") + line;
					continue;
				}
				if (buttons != null)
				{
					text.Append("\n  ").Append(buttons);
					buttons = null;
				}
				text.Append("\n  ").Append(line.Replace("\n", "\n  "));
			}
			if (buttons != null)
				text.Append("\n  ").Append(buttons);
			string dialog = Phone.ShowDialog();
			if (dialog != null)
				text.Append("\n").Append(dialog);
			return text.ToString();
		}

		/// <summary>A view that takes a tap: a tap gesture on it or on a view that holds it.</summary>
		public static TapGestureRecognizer TapOf(VisualElement view, out View tapped)
		{
			for (tapped = view as View; tapped != null; tapped = tapped.Parent as View)
			{
				TapGestureRecognizer tap = tapped.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
				if (tap != null)
					return tap;
			}
			return null;
		}

		static bool IsTappable(VisualElement view)
		{
			View tapped;
			return TapOf(view, out tapped) != null;
		}

		public static string LabelText(Label label)
		{
			return label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
		}

		/// <summary>A web view shows its page: the address, or the text of its HTML.</summary>
		static string WebText(WebViewSource source)
		{
			if (source is UrlWebViewSource)
				return "web: " + ((UrlWebViewSource)source).Url;
			var html = source as HtmlWebViewSource;
			if (html == null || html.Html == null)
				return "web: (empty)";
			string text = System.Text.RegularExpressions.Regex.Replace(html.Html, "<(script|style)[^>]*>.*?</\\1>|<[^>]*>", " ", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(text, "\\s+", " ")).Trim();
			return "web: " + text;
		}

		/// <summary>The views on screen, in the page's order: shown, with a size, and within the screen.</summary>
		public static IEnumerable<VisualElement> Visible(Element element)
		{
			var visual = element as VisualElement;
			if (visual != null)
			{
				if (!visual.IsVisible)
					yield break;
				// A layout's children may lie outside it (nothing clips them), so only the view itself
				// is left out when it has no size or lies off the screen.
				Rectangle bounds = Bounds(visual);
				bool onScreen = visual is Page || (bounds.Width > 0 && bounds.Height > 0 && bounds.IntersectsWith(new Rectangle(0, 0, Phone.WidthDp, Phone.HeightDp)));
				if (!onScreen && (visual is ListView || visual is PlotView))
					yield break;
				if (onScreen)
					yield return visual;
				if (visual is ListView || visual is PlotView)
					yield break;
			}
			foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
				foreach (VisualElement view in Visible(child))
					yield return view;
		}

		/// <summary>The view's place on the screen in dp: its place in its parents less the scrolling of the scroll views it is in.</summary>
		public static Rectangle Bounds(VisualElement view)
		{
			double x = 0, y = 0;
			for (VisualElement e = view; e != null && !(e is Page); e = e.Parent as VisualElement)
			{
				x += e.X;
				y += e.Y;
				var scroll = e.Parent as ScrollView;
				if (scroll != null)
				{
					x -= scroll.ScrollX;
					y -= scroll.ScrollY;
				}
			}
			return new Rectangle(x, y, view.Width, view.Height);
		}

		/// <summary>The grid row (or the grid's headers) a view is in, else null.</summary>
		static RowContainerBase RowOf(Element view)
		{
			for (Element e = view; e != null; e = e.Parent)
				if (e is VirtualRowContainer || e is HeadersContainer)
					return (RowContainerBase)e;
			return null;
		}

		/// <summary>The list's cells that fit in its height, as their texts.</summary>
		public static IEnumerable<string> ListItems(ListView list)
		{
			return ListCells(list).Select(cell => CellText(cell.Item2));
		}

		/// <summary>The list's cells (index, cell) that fit in its height.</summary>
		public static IEnumerable<Tuple<int, Cell>> ListCells(ListView list)
		{
			var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			int rows = (int)Math.Ceiling(list.Height / (list.RowHeight > 0 ? list.RowHeight : 48));
			for (int i = 0; i < cells.Count && i < rows; i++)
				yield return Tuple.Create(i, cells[i]);
		}

		public static string CellText(Cell cell)
		{
			var text = cell as TextCell;
			if (text == null)
				return cell.ToString();
			return string.Join("  ", new[] { text.Text, text.Detail }.Where(t => !string.IsNullOrEmpty(t)));
		}

		/// <summary>The texts the plot's model draws for the view's draw mask, a line for each row of text.</summary>
		static IEnumerable<string> PlotLines(PlotView view)
		{
			List<Tuple<double, double, double, string, Point>> left = PlotTexts(view).OrderBy(t => t.Item2).ThenBy(t => t.Item1).ToList();
			while (left.Count > 0)
			{
				var first = left[0];
				var line = left.Where(t => Math.Abs(t.Item2 - first.Item2) < first.Item3 / 2).OrderBy(t => t.Item1).ToList();
				left.RemoveAll(line.Contains);
				yield return string.Join(" ", line.Select(t => t.Item4.Trim()).Where(s => s.Length > 0));
			}
		}

		/// <summary>
		/// The texts the plot's model draws for the view's draw mask that start on the screen: where
		/// (the drawn text's left and its anchor's y, in pixels of the view), their size, the text,
		/// and the middle of the text on the screen (dp).
		/// </summary>
		static List<Tuple<double, double, double, string, Point>> PlotTexts(PlotView view)
		{
			BaseModel model = view.Model;
			var texts = new TextCollector();
			if (model == null)
				return new List<Tuple<double, double, double, string, Point>>();
			double scale = BaseModel.FontScale;
			Rectangle bounds = Bounds(view);
			try
			{
				model.Render(texts, new OxyRect(0, 0, view.Width * scale, view.Height * scale), view.DrawMask);
			}
			catch (Exception e)
			{
				texts.Texts.Clear();
				texts.Texts.Add(Tuple.Create(0.0, 0.0, 10.0, "(plot fails: " + e.GetType().Name + ": " + e.Message + ")", new Point()));
			}
			// Only the texts that start on the screen are seen.
			return texts.Texts.Where(t => bounds.X + t.Item1 / scale < Phone.WidthDp && bounds.Y + t.Item2 / scale < Phone.HeightDp)
				.Select(t => Tuple.Create(t.Item1, t.Item2, t.Item3, t.Item4, new Point(bounds.X + t.Item5.X / scale, bounds.Y + t.Item5.Y / scale))).ToList();
		}

		/// <summary>Where on the screen (dp) the topmost plot that draws the text shows it: the middle of the text.</summary>
		public static Point? PlotText(string text)
		{
			Page page = Platform.VisiblePage;
			foreach (PlotView view in (page == null ? Enumerable.Empty<VisualElement>() : Visible(page)).OfType<PlotView>().Reverse())
				foreach (Tuple<double, double, double, string, Point> t in PlotTexts(view))
					if (t.Item4.Trim() == text)
						return t.Item5;
			return null;
		}

		/// <summary>The visible plots drawn by OxyPlot.Core's SvgExporter, each at its place on a screen-sized SVG.</summary>
		public static int Svg(string file)
		{
			Page page = Platform.VisiblePage;
			double scale = BaseModel.FontScale;
			var svg = new StringBuilder();
			svg.AppendFormat(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}\" height=\"{1}\" style=\"background:{2}\">\n",
				Phone.WidthDp * scale, Phone.HeightDp * scale, Rgb(OxyTheme.BackColor));
			int count = 0;
			foreach (PlotView view in (page == null ? Enumerable.Empty<VisualElement>() : Visible(page)).OfType<PlotView>())
			{
				if (view.Model == null)
					continue;
				Rectangle bounds = Bounds(view);
				double w = view.Width * scale, h = view.Height * scale;
				var exporter = new SvgExporter { Width = w, Height = h, TextMeasurer = new PdfRenderContext(w, h, OxyColors.Black) };
				string inner;
				using (var stream = new MemoryStream())
				{
					using (var rc = new SvgRenderContext(stream, w, h, false, exporter.TextMeasurer, OxyColors.Transparent))
					{
						view.Model.Render(rc, new OxyRect(0, 0, w, h), view.DrawMask);
						rc.Complete();
					}
					inner = Encoding.UTF8.GetString(stream.ToArray());
				}
				int at = inner.IndexOf("<svg", StringComparison.Ordinal);
				if (at < 0)
					continue;
				// The plot's own XML declaration is left out: the file has one, at its top.
				svg.Append("<svg").AppendFormat(CultureInfo.InvariantCulture, " x=\"{0}\" y=\"{1}\"", bounds.X * scale, bounds.Y * scale).Append(inner.Substring(at + 4)).Append('\n');
				count++;
			}
			svg.Append("</svg>\n");
			File.WriteAllText(file, svg.ToString());
			return count;
		}

		static string Rgb(OxyColor c)
		{
			return "rgb(" + c.R + "," + c.G + "," + c.B + ")";
		}

		/// <summary>A render context that only keeps the texts drawn and where (x, y, size, text, middle).</summary>
		sealed class TextCollector : RenderContextBase
		{
			public readonly List<Tuple<double, double, double, string, Point>> Texts = new List<Tuple<double, double, double, string, Point>>();

			public override void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight, double rotation, HorizontalAlignment halign, VerticalAlignment valign, OxySize? maxSize)
			{
				if (string.IsNullOrEmpty(text))
					return;
				OxySize size = MeasureText(text, fontFamily, fontSize, fontWeight);
				double x = p.X + (halign == HorizontalAlignment.Left ? size.Width / 2 : halign == HorizontalAlignment.Right ? -size.Width / 2 : 0);
				double y = p.Y + (valign == VerticalAlignment.Top ? size.Height / 2 : valign == VerticalAlignment.Bottom ? -size.Height / 2 : 0);
				Texts.Add(Tuple.Create(x - size.Width / 2, p.Y, Math.Max(1, fontSize), text, new Point(x, y)));
			}

			public override OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight)
			{
				if (string.IsNullOrEmpty(text))
					return new OxySize(0, fontSize * 1.2);
				string[] lines = text.Split('\n');
				return new OxySize(lines.Max(line => line.Sum(c => c > 0x2E80 ? fontSize : fontSize * 0.55)), fontSize * 1.2 * lines.Length);
			}

			public override void DrawEllipse(OxyRect rect, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode)
			{
			}

			public override void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin)
			{
			}

			public override void DrawPolygon(IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin)
			{
			}

			public override void DrawRectangle(OxyRect rect, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode)
			{
			}

			int clips;

			public override int ClipCount
			{
				get { return clips; }
			}

			public override void PushClip(OxyRect clippingRectangle)
			{
				clips++;
			}

			public override void PopClip()
			{
				clips--;
			}
		}
	}
}
