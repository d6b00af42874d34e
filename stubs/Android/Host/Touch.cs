// Stand-in for the phone's touch screen and keyboard: a typed line becomes what Android's views
// would deliver. Views without a native renderer of the app get what Xamarin.Forms' own Android
// renderers send their elements (text typed, a click, a row tapped, a switch flipped); the grid
// gets MotionEvents on its native view, so 004's gesture service turns them into grid gestures.
// Fingers at points of the screen go to the native view there (a plot's, a grid's).
using System;
using System.Linq;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;

namespace PhoneHost
{
	static class Touch
	{
		static Page Page
		{
			get { return Platform.VisiblePage; }
		}

		/// <summary>Types the text into the Nth entry (or editor, as the grid's cells have) on screen (from 1), as the keyboard does.</summary>
		public static bool Type(int n, string text)
		{
			if (Blocked())
				return false;
			InputView entry = Page == null ? null : Screen.Visible(Page).Where(v => v is Entry || v is Editor).Cast<InputView>().Skip(n - 1).FirstOrDefault();
			if (entry == null)
				return Fail("no entry " + n);
			if (!entry.IsEnabled)
				return Fail("entry " + n + " is disabled");
			entry.Focus();
			((IElementController)entry).SetValueFromRenderer(entry is Entry ? Entry.TextProperty : Editor.TextProperty, text);
			if (entry is Entry)
				((IEntryController)entry).SendCompleted();
			else
				((IEditorController)entry).SendCompleted();
			return true;
		}

		/// <summary>Flips the Nth switch on screen (from 1).</summary>
		public static bool Toggle(int n)
		{
			if (Blocked())
				return false;
			Switch view = Page == null ? null : Screen.Visible(Page).OfType<Switch>().Skip(n - 1).FirstOrDefault();
			if (view == null)
				return Fail("no switch " + n);
			if (!view.IsEnabled)
				return Fail("switch " + n + " is disabled");
			((IElementController)view).SetValueFromRenderer(Switch.IsToggledProperty, !view.IsToggled);
			return true;
		}

		/// <summary>
		/// A dialog's button or item; else a button, toolbar item, tappable label or list item
		/// showing the text.
		/// </summary>
		public static bool Tap(string text)
		{
			if (Phone.Dialogs.Count > 0)
			{
				if (Phone.Answer(text))
					return true;
				// An alert's buttons in any language: OK is its positive button, Cancel its negative one.
				var alert = Phone.Dialogs[Phone.Dialogs.Count - 1] as Xamarin.Forms.Internals.AlertArguments;
				if (alert != null && (text == "OK" || text == "Cancel"))
					return Phone.Answer(text == "OK" ? alert.Accept ?? alert.Cancel : alert.Cancel ?? alert.Accept);
				return Fail("the dialog on top has no \"" + text + "\"");
			}
			Page page = Page;
			if (page == null)
				return Fail("no page");
			ToolbarItem item = page.ToolbarItems.FirstOrDefault(t => t.Text == text);
			if (item != null)
			{
				if (!item.IsEnabled)
					return Fail(text + " is disabled");
				((IMenuItemController)item).Activate();
				return true;
			}
			var views = Screen.Visible(page).ToList();
			foreach (VisualElement view in views)
			{
				var button = view as Button;
				if (button != null && button.Text == text)
				{
					if (!button.IsEnabled)
						return Fail(text + " is disabled");
					((IButtonController)button).SendClicked();
					return true;
				}
			}
			foreach (VisualElement view in views)
			{
				var label = view as Label;
				string shown = label == null ? null : Screen.LabelText(label);
				if (shown == null || (shown != text && !shown.Replace("\r", "").Split('\n').Contains(text)))
					continue;
				View tapped;
				TapGestureRecognizer tap = Screen.TapOf(label, out tapped);
				if (tap != null)
				{
					tap.SendTapped(tapped);
					return true;
				}
				if (TouchInGrid(label, 30))
					return true;
			}
			foreach (ListView list in views.OfType<ListView>())
			{
				foreach (Tuple<int, Cell> cell in Screen.ListCells(list))
				{
					var textCell = cell.Item2 as TextCell;
					if (Screen.CellText(cell.Item2) == text || (textCell != null && (textCell.Text == text || textCell.Detail == text)))
					{
						list.NotifyRowTapped(cell.Item1, cell.Item2);
						return true;
					}
				}
			}
			Point? drawn = Screen.PlotText(text);
			if (drawn != null)
				return Finger(drawn.Value.X, drawn.Value.Y, drawn.Value.X, drawn.Value.Y);
			return Fail("nothing to tap shows \"" + text + "\"");
		}

		/// <summary>A long press on a text in a grid (a header: the column menu).</summary>
		public static bool Hold(string text)
		{
			if (Blocked() || Page == null)
				return false;
			foreach (Label label in Screen.Visible(Page).OfType<Label>())
			{
				if (Screen.LabelText(label) == text && TouchInGrid(label, 700))
					return true;
			}
			return Fail("no text \"" + text + "\" in a grid");
		}

		/// <summary>
		/// A text in a grid (a header, a swipe button, the new-item row): a finger on the grid's
		/// native view there, held for ms.
		/// </summary>
		static bool TouchInGrid(Label label, int ms)
		{
			for (Element e = label; e != null; e = e.Parent)
			{
				var renderer = e is GridControl ? Platform.GetRenderer((GridControl)e) : null;
				if (renderer == null)
					continue;
				Rectangle grid = Screen.Bounds((GridControl)e), at = Screen.Bounds(label);
				float x = (float)(at.X + at.Width / 2 - grid.X), y = (float)(at.Y + at.Height / 2 - grid.Y);
				Phone.Touch(renderer.View, x, y, x, y, ms);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A finger on row N (from 1, as the screen numbers them) of the grid on screen: a tap, a
		/// long press, or a swipe to the left, delivered to the grid's native view.
		/// </summary>
		public static bool Row(string gesture, int n)
		{
			GridControl grid = Page == null ? null : Screen.Visible(Page).OfType<GridControl>().FirstOrDefault();
			if (grid == null)
				return Fail("no grid on screen");
			var renderer = Platform.GetRenderer(grid);
			if (renderer == null)
				return Fail("the grid has no native view");
			VirtualRowContainer row = Screen.Visible(grid).OfType<VirtualRowContainer>().FirstOrDefault(r => r.RowHandle == n - 1);
			if (row == null)
				return Fail("row " + n + " is not on screen");
			Rectangle gridBounds = Screen.Bounds(grid), bounds = Screen.Bounds(row);
			float y = (float)(bounds.Y - gridBounds.Y + bounds.Height / 2);
			float x = (float)Math.Min(grid.Width / 2, 60);
			if (gesture == "row")
				Phone.Touch(renderer.View, x, y, x, y, 30);
			else if (gesture == "hold")
				Phone.Touch(renderer.View, x, y, x, y, 700);
			else
			{
				float from = (float)(grid.Width * 0.8);
				Phone.Touch(renderer.View, from, y, (float)(grid.Width * 0.2), y, 0);
			}
			return true;
		}

		/// <summary>The window's root view: fingers on the screen go to it, as on Android.</summary>
		static Android.Views.View Window
		{
			get { return Phone.CurrentActivity.Window.DecorView; }
		}

		/// <summary>A finger on the screen at (x, y) dp: a tap, or a drag to (toX, toY).</summary>
		public static bool Finger(double x, double y, double toX, double toY)
		{
			Phone.Touch(Window, (float)x, (float)y, (float)toX, (float)toY, x == toX && y == toY ? 30 : 0);
			return true;
		}

		/// <summary>Two fingers around (x, y) dp of the screen, side by side, move from dp apart to dp apart.</summary>
		public static bool Pinch(double x, double y, double from, double to)
		{
			Phone.Pinch(Window, (float)x, (float)y, (float)from, (float)to);
			return true;
		}

		/// <summary>A finger goes down at (x, y) dp of the screen and stays, past the long-press time.</summary>
		public static bool Press(double x, double y)
		{
			if (!Phone.Press(Window, (float)x, (float)y))
				return false;
			Phone.MainLooper.RunFor(TimeSpan.FromMilliseconds(600));
			return true;
		}

		/// <summary>The finger held moves to (x, y) dp of the screen.</summary>
		public static bool Move(double x, double y)
		{
			if (!Phone.IsPressed)
				return Fail("no finger is down (press X Y)");
			Phone.MoveTo((float)x, (float)y);
			return true;
		}

		/// <summary>The finger held lifts.</summary>
		public static bool Lift()
		{
			if (!Phone.IsPressed)
				return Fail("no finger is down (press X Y)");
			Phone.Lift();
			return true;
		}

		/// <summary>A dialog on top takes every touch.</summary>
		static bool Blocked()
		{
			if (Phone.Dialogs.Count == 0)
				return false;
			return Fail("a dialog is open: " + Phone.ShowDialog());
		}

		static bool Fail(string why)
		{
			Console.WriteLine("? " + why);
			return false;
		}
	}
}
