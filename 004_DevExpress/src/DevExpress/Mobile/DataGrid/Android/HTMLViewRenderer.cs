/*
 * Shows HTML content in a native WebView whose background takes the theme's cell color. The web
 * view is created only when no control exists yet, and its content reloads on each Source change.
 */
using System;
using DevExpress.Mobile.DataGrid.Internal;
using Android.Content;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.Internal.HTMLView), typeof(global::DevExpress.Mobile.DataGrid.Android.HTMLViewRenderer))]

namespace DevExpress.Mobile.DataGrid.Android {
	internal class HTMLViewRenderer : ViewRenderer<HTMLView, HTMLViewRenderer.NativeWebView> {
		protected override void OnElementChanged(ElementChangedEventArgs<HTMLView> e) {
			base.OnElementChanged(e);
			if(Control == null) {
				var webView = new NativeWebView(this);
				
				// Fixes the starting scale at 100 percent and applies a unit zoom.
				webView.SetInitialScale(100);
				webView.ZoomBy(1.0f);

				SetNativeControl(webView);
				LoadSource();
			}
		}
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);
			if(e.PropertyName == "Source")
				LoadSource();
		}
		void LoadContent(string contentFullName) {
			// Inline HTML is loaded as UTF-8 text with the asset folder as base, so relative
			// references resolve there.
			Control.LoadDataWithBaseURL("file:///android_asset/", contentFullName, "text/html", "UTF-8", null);
		}
		void LoadSource() {
			var htmlSource = Element.Source as HtmlWebViewSource;
			if(htmlSource != null) {
				// An empty Html string falls back to loading BaseUrl; sources that are not
				// HtmlWebViewSource are ignored.
				if(String.IsNullOrEmpty(htmlSource.Html))
					Control.LoadUrl(htmlSource.BaseUrl);
				else
					LoadContent(htmlSource.Html);
			}
		}
		public class NativeWebView : global::Android.Webkit.WebView {
			/// <summary>
			/// Read from the theme at construction, so later theme changes do not reach an existing
			/// view.
			/// </summary>
			Color background = DevExpress.Mobile.DataGrid.Theme.ThemeManager.Theme.CellCustomizer.BackgroundColor;
			public NativeWebView(HTMLViewRenderer renderer) : base(renderer.Context) {
				this.SetBackgroundColor(background.ToAndroid());
			}
		}
	}
}
