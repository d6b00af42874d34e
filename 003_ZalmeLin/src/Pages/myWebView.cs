/*
 * WebView subclass with an empty constructor that adds nothing to WebView.
 */
using Xamarin.Forms;

namespace ZalmeLin.Pages
{
    public class myWebView : WebView
    {
        public myWebView()
        {
        }
    }
}
