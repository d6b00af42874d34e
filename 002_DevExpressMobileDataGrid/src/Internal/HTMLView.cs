/*
 * A view with a read-only web content Source, backed by a bindable property that defaults to null.
 */
using System.Linq.Expressions;
using DevExpress.Mobile.Core;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class HTMLView : View {
		public WebViewSource Source { get { return (WebViewSource)GetValue(SourceProperty); } }
		public static readonly BindableProperty SourceProperty = BindingUtils.CreateProperty<HTMLView, WebViewSource>(p => p.Source, null);
		}
}
