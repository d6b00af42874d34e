// Stand-in for the Android platform of Xamarin.Forms: the IPlatformServices that Forms.Init
// installs (the phone's main thread, timers, screen, text sizes) and the screen that
// LoadApplication shows: the page laid out at screen size, each element on it enabled, and a
// renderer made for each element whose type has one registered with [assembly: ExportRenderer].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using Activity = Android.App.Activity;
using View = Android.Views.View;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace PhoneHost
{
	public static class Platform
	{
		static readonly PropertyInfo isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		static readonly Dictionary<VisualElement, IVisualElementRenderer> renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
		static Activity activity;
		static Application application;
		static bool syncing;
		static Page shownPage;

		/// <summary>Forms.Init: the phone becomes Xamarin.Forms' platform.</summary>
		internal static void Install()
		{
			Device.PlatformServices = new PlatformServices();
			Device.Info = new PhoneDeviceInfo();
			Device.SetIdiom(Phone.IsTablet ? TargetIdiom.Tablet : TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
			DependencyService.Register<IDeserializer, PropertyStore>();
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			Phone.MainLooper.AfterEach = Sync;
			MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName);
			MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, alert) =>
			{
				Phone.ShowDialog(alert);
			});
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, sheet) =>
			{
				Phone.ShowDialog(sheet);
			});
		}

		static readonly object Subscriber = new object();

		/// <summary>LoadApplication: the app's pages go on the activity's window.</summary>
		internal static void Show(Activity owner, Application app)
		{
			if (application != null)
			{
				application.DescendantAdded -= OnDescendantAdded;
				application.DescendantRemoved -= OnDescendantRemoved;
			}
			activity = owner;
			application = app;
			app.DescendantAdded += OnDescendantAdded;
			app.DescendantRemoved += OnDescendantRemoved;
			Sync();
		}

		/// <summary>
		/// As Android's packager: an element added under a shown one gets its renderer at once, in
		/// the native view of its nearest ancestor with one.
		/// </summary>
		static void OnDescendantAdded(object sender, ElementEventArgs e)
		{
			if (activity == null || syncing)
				return;
			ViewGroup parent = (ViewGroup)activity.Window.DecorView;
			for (Element ancestor = e.Element.Parent; ancestor != null; ancestor = ancestor.Parent)
			{
				IVisualElementRenderer renderer = GetRenderer(ancestor as VisualElement);
				if (renderer != null)
				{
					parent = renderer.View as ViewGroup ?? parent;
					break;
				}
			}
			Enable(e.Element, parent, new HashSet<VisualElement>());
		}

		static void OnDescendantRemoved(object sender, ElementEventArgs e)
		{
			var visual = e.Element as VisualElement;
			IVisualElementRenderer renderer = GetRenderer(visual);
			if (renderer == null || syncing)
				return;
			visual.PropertyChanged -= OnVisibilityChanged;
			Detach(renderer);
			renderers.Remove(visual);
		}

		internal static void Clear(Android.App.Activity owner)
		{
			if (activity != owner)
				return;
			foreach (KeyValuePair<VisualElement, IVisualElementRenderer> pair in renderers.ToList())
			{
				pair.Key.PropertyChanged -= OnVisibilityChanged;
				Detach(pair.Value);
			}
			renderers.Clear();
			if (application != null)
			{
				application.DescendantAdded -= OnDescendantAdded;
				application.DescendantRemoved -= OnDescendantRemoved;
			}
			activity = null;
			application = null;
			shownPage = null;
		}

		/// <summary>The page on top: the last modal page, else the main page.</summary>
		public static Page CurrentPage
		{
			get
			{
				if (application == null || application.MainPage == null)
					return null;
				var modals = application.MainPage.Navigation.ModalStack;
				return modals.Count > 0 ? modals[modals.Count - 1] : application.MainPage;
			}
		}

		/// <summary>The page the user sees: the current page of the navigation on top.</summary>
		public static Page VisiblePage
		{
			get
			{
				Page page = CurrentPage;
				while (true)
				{
					if (page is NavigationPage && ((NavigationPage)page).CurrentPage != null)
						page = ((NavigationPage)page).CurrentPage;
					else if (page is TabbedPage && ((TabbedPage)page).CurrentPage != null)
						page = ((TabbedPage)page).CurrentPage;
					else if (page is CarouselPage && ((CarouselPage)page).CurrentPage != null)
						page = ((CarouselPage)page).CurrentPage;
					else if (page is MasterDetailPage)
						page = ((MasterDetailPage)page).Detail;
					else
						return page;
				}
			}
		}

		public static IVisualElementRenderer GetRenderer(VisualElement element)
		{
			IVisualElementRenderer renderer;
			return element != null && renderers.TryGetValue(element, out renderer) ? renderer : null;
		}

		internal static bool SendBackButtonPressed()
		{
			Page page = CurrentPage;
			return page != null && page.SendBackButtonPressed();
		}

		/// <summary>
		/// Brings the screen up to date after each piece of main-thread work: every element of the
		/// pages shown is enabled, gets its registered renderer (once) and its place in pixels.
		/// </summary>
		internal static void Sync()
		{
			if (syncing || activity == null || application == null)
				return;
			syncing = true;
			try
			{
				var seen = new HashSet<VisualElement>();
				var pages = new List<Page>();
				if (application.MainPage != null)
					pages.Add(application.MainPage);
				pages.AddRange(application.MainPage == null ? Enumerable.Empty<Page>() : application.MainPage.Navigation.ModalStack);
				var root = (ViewGroup)activity.Window.DecorView;
				foreach (Page page in pages)
				{
					Enable(page, root, seen);
					var bounds = new Rectangle(0, 0, Phone.WidthDp, Phone.HeightDp);
					if (page.Bounds != bounds)
						page.Layout(bounds);
				}
				foreach (VisualElement gone in renderers.Keys.Where(e => !seen.Contains(e)).ToList())
				{
					gone.PropertyChanged -= OnVisibilityChanged;
					Detach(renderers[gone]);
					renderers.Remove(gone);
				}
				Page visible = VisiblePage;
				foreach (KeyValuePair<VisualElement, IVisualElementRenderer> pair in renderers)
				{
					Place(pair.Key, pair.Value.View);
					// As on Android, only the views of the page on screen are in the window: the
					// others take no touch.
					if (pair.Value.View.Parent == root)
						pair.Value.View.Visibility = pair.Key.IsVisible && PageOf(pair.Key) == visible ? ViewStates.Visible : ViewStates.Invisible;
				}
			}
			finally
			{
				syncing = false;
			}
			UpdateAppearing();
		}

		/// <summary>
		/// As Android's platform: the page that comes on screen (and the pages that hold it) gets
		/// Appearing, the one that leaves it Disappearing.
		/// </summary>
		static void UpdateAppearing()
		{
			Page visible = VisiblePage;
			if (visible == shownPage)
				return;
			Page old = shownPage;
			shownPage = visible;
			if (old != null)
				old.SendDisappearing();
			Page page = CurrentPage;
			while (page != null)
			{
				page.SendAppearing();
				if (page == visible)
					break;
				if (page is IPageContainer<Page>)
					page = ((IPageContainer<Page>)page).CurrentPage;
				else if (page is MasterDetailPage)
					page = ((MasterDetailPage)page).Detail;
				else
					break;
			}
		}

		static void Enable(Element element, ViewGroup parent, HashSet<VisualElement> seen)
		{
			var visual = element as VisualElement;
			if (visual != null)
			{
				seen.Add(visual);
				if (!((IVisualElementController)visual).IsPlatformEnabled)
					isPlatformEnabled.SetValue(visual, true);
				IVisualElementRenderer renderer = GetRenderer(visual);
				if (renderer == null)
				{
					// Only an element whose type has a registered IVisualElementRenderer gets a
					// native view here. Forms on Android gives every element a renderer and falls
					// back to a default one for types with none.
					Type type = Registrar.Registered.GetHandlerTypeForObject(visual);
					if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
					{
						renderer = (IVisualElementRenderer)Activator.CreateInstance(type, true);
						renderers[visual] = renderer;
						renderer.SetElement(visual);
						renderer.View.Visibility = visual.IsVisible ? ViewStates.Visible : ViewStates.Invisible;
						visual.PropertyChanged += OnVisibilityChanged;
						parent.AddView(renderer.View);
						if (parent == activity.Window.DecorView || parent.IsAttachedToWindow)
							renderer.View.DispatchAttachedToWindow();
					}
				}
				if (renderer != null && renderer.View is ViewGroup)
					parent = (ViewGroup)renderer.View;
			}
			foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
				Enable(child, parent, seen);
		}

		static void Detach(IVisualElementRenderer renderer)
		{
			View view = renderer.View;
			if (view.Parent != null)
				view.Parent.RemoveView(view);
			else
				view.DispatchDetachedFromWindow();
		}

		/// <summary>The element's bounds, relative to the element of its parent view, in pixels.</summary>
		static void Place(VisualElement element, View view)
		{
			var parentRenderer = view.Parent as IVisualElementRenderer;
			VisualElement parentElement = parentRenderer == null ? null : parentRenderer.Element;
			double x = element.X, y = element.Y;
			for (var e = element.Parent as VisualElement; e != null && e != parentElement; e = e.Parent as VisualElement)
			{
				x += e.X;
				y += e.Y;
			}
			float d = Phone.Density;
			int left = (int)Math.Round(x * d), top = (int)Math.Round(y * d);
			int width = (int)Math.Round(element.Width * d), height = (int)Math.Round(element.Height * d);
			if (view.Left != left || view.Top != top || view.Width != width || view.Height != height)
				view.Layout(left, top, left + width, top + height);
		}

		static Page PageOf(Element element)
		{
			while (element != null && !(element is Page))
				element = element.Parent;
			return (Page)element;
		}

		/// <summary>As Android's tracker: the native view shows or hides when the element's IsVisible changes.</summary>
		static void OnVisibilityChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			IVisualElementRenderer renderer;
			var element = (VisualElement)sender;
			if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName && renderers.TryGetValue(element, out renderer))
				renderer.View.Visibility = element.IsVisible ? ViewStates.Visible : ViewStates.Invisible;
		}

		/// <summary>A size for an element's text: about 0.55 em a Latin letter, 1 em a CJK one.</summary>
		internal static Size MeasureText(string text, double fontSize)
		{
			if (string.IsNullOrEmpty(text))
				return new Size(0, Math.Ceiling(fontSize * 1.2));
			string[] lines = text.Split('\n');
			double width = lines.Max(line => line.Sum(c => c > 0x2E80 ? fontSize : fontSize * 0.55));
			return new Size(Math.Ceiling(width), Math.Ceiling(fontSize * 1.2 * lines.Length));
		}

		sealed class PhoneDeviceInfo : DeviceInfo
		{
			public override Size PixelScreenSize
			{
				get { return new Size(Phone.WidthDp * Phone.Density, Phone.HeightDp * Phone.Density); }
			}

			public override Size ScaledScreenSize
			{
				get { return new Size(Phone.WidthDp, Phone.HeightDp); }
			}

			public override double ScalingFactor
			{
				get { return Phone.Density; }
			}
		}

		sealed class SystemResourcesProvider : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources()
			{
				// Empty here, so Device.Styles keys such as TitleStyle or BodyStyle find no style.
				// On Android they are filled from the platform's text appearances.
				return new ResourceDictionary();
			}
		}

		/// <summary>
		/// Application.Properties, kept as Android keeps them: a file in the app's private storage
		/// (a folder under the phone's storage folder).
		/// </summary>
		sealed class PropertyStore : IDeserializer
		{
			static string FilePath
			{
				get { return Path.Combine(Phone.StorageFolder ?? Path.GetTempPath(), "data", "data", Phone.PackageName ?? "app", "files", "PropertyStore.forms"); }
			}

			public Task<IDictionary<string, object>> DeserializePropertiesAsync()
			{
				IDictionary<string, object> properties = null;
				try
				{
					if (File.Exists(FilePath))
						using (FileStream stream = File.OpenRead(FilePath))
							properties = (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
				}
				catch (Exception e)
				{
					Phone.Print("could not read the app's properties: " + e.Message);
				}
				return Task.FromResult(properties);
			}

			public Task SerializePropertiesAsync(IDictionary<string, object> properties)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				using (FileStream stream = File.Create(FilePath))
					new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
				return Task.CompletedTask;
			}
		}

		sealed class PhoneTicker : Ticker
		{
			object timer;

			protected override void EnableTimer()
			{
				// Fires every 16 ms of the looper's clock and always reports a fixed 16 ms step.
				// Android's ticker follows the display's frames instead.
				DisableTimer();
				Action tick = null;
				tick = () => { timer = Phone.MainLooper.PostDelayed(tick, TimeSpan.FromMilliseconds(16)); SendSignals(16); };
				timer = Phone.MainLooper.PostDelayed(tick, TimeSpan.FromMilliseconds(16));
			}

			protected override void DisableTimer()
			{
				if (timer != null)
					Phone.MainLooper.Cancel(timer);
				timer = null;
			}
		}

		sealed class PlatformServices : IPlatformServices
		{
			public bool IsInvokeRequired
			{
				get { return !Phone.MainLooper.IsMainThread; }
			}

			public string RuntimePlatform
			{
				get { return Device.Android; }
			}

			public OSAppTheme RequestedTheme
			{
				// Always Light here; on Android the theme follows the system's night mode.
				get { return OSAppTheme.Light; }
			}

			public void BeginInvokeOnMainThread(Action action)
			{
				Phone.MainLooper.Post(action);
			}

			public Ticker CreateTicker()
			{
				return new PhoneTicker();
			}

			public Assembly[] GetAssemblies()
			{
				return AppDomain.CurrentDomain.GetAssemblies();
			}

			public string GetHash(string input)
			{
				return GetMD5Hash(input);
			}

			public string GetMD5Hash(string input)
			{
				byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
				return string.Concat(hash.Select(b => b.ToString("x2")));
			}

			/// <summary>Android's text sizes (sp): Micro 10, Small 14, Medium 17, Large 22 ...</summary>
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
			{
				switch (size)
				{
					case NamedSize.Micro: return 10;
					case NamedSize.Small: return 14;
					case NamedSize.Medium: return 17;
					case NamedSize.Large: return 22;
					case NamedSize.Body: return 16;
					case NamedSize.Caption: return 12;
					case NamedSize.Header: return 96;
					case NamedSize.Title: return 24;
					case NamedSize.Subtitle: return 16;
					default: return 14;
				}
			}

			public Color GetNamedColor(string name)
			{
				return Color.Default;
			}

			/// <summary>What a native view would ask: its text's size, and room for a touch.</summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
			{
				// Estimates the size from the element's type and text through MeasureText, where
				// Android measures the renderer's native view. For example, a Button "OK" at size
				// 14 measures 15.4, rounded up to 16 wide, and 16.8, rounded up to 17 high. It
				// then becomes 32 by 48, because 17 + 16 = 33 is under the 48 minimum.
				double fontSize = 14;
				var font = view as IFontElement;
				if (font != null && font.FontSize > 0)
					fontSize = font.FontSize;
				string text = null;
				if (view is Label)
					text = ((Label)view).FormattedText != null ? ((Label)view).FormattedText.ToString() : ((Label)view).Text;
				else if (view is Button)
					text = ((Button)view).Text;
				else if (view is InputView)
					text = string.IsNullOrEmpty(((InputView)view).Text) ? ((InputView)view).Placeholder : ((InputView)view).Text;
				else if (view is Picker)
					text = ((Picker)view).SelectedItem != null ? ((Picker)view).SelectedItem.ToString() : ((Picker)view).Title;
				else if (view is DatePicker)
					text = ((DatePicker)view).Date.ToString(((DatePicker)view).Format);
				else if (view is TimePicker)
					text = ((TimePicker)view).Time.ToString();
				Size size = MeasureText(text, fontSize);
				if (view is Button || view is InputView || view is Picker || view is DatePicker || view is TimePicker || view is SearchBar)
					size = new Size(size.Width + 16, Math.Max(size.Height + 16, 48));
				else if (view is Switch)
					size = new Size(51, 31);
				else if (view is ActivityIndicator)
					size = new Size(40, 40);
				else if (view is ProgressBar || view is Slider)
					size = new Size(100, 16);
				else if (!(view is Label))
					size = new Size(0, 0);
				if (view is Label && size.Width > widthConstraint && widthConstraint > 0 && ((Label)view).LineBreakMode == LineBreakMode.WordWrap)
				{
					int lines = (int)Math.Ceiling(size.Width / widthConstraint);
					size = new Size(widthConstraint, size.Height * lines);
				}
				return new SizeRequest(size, size);
			}

			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
			{
				return new HttpClient().GetStreamAsync(uri, cancellationToken);
			}

			public IIsolatedStorageFile GetUserStoreForApplication()
			{
				// Throws here; on Android this returns the app's isolated storage.
				throw new NotSupportedException("No isolated storage on the stand-in phone.");
			}

			public void OpenUriAction(Uri uri)
			{
				// Only prints the link; Android starts a view intent that opens it in another app.
				Phone.Print("open " + uri);
			}

			public void QuitApplication()
			{
				Phone.Kill();
			}

			public void StartTimer(TimeSpan interval, Func<bool> callback)
			{
				Action tick = null;
				tick = () => { if (callback()) Phone.MainLooper.PostDelayed(tick, interval); };
				Phone.MainLooper.PostDelayed(tick, interval);
			}
		}
	}
}
