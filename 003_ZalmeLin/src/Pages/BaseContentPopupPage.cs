/*
 * Two empty subclasses of BaseContentPage that add nothing to its helpers.
 */
using Xamarin.Forms;

namespace ZalmeLin.Pages
{
    class BaseContentPopupPage : BaseContentPage
    {
        public BaseContentPopupPage()
        { 
        }
    }

    class BaseContentMainPage : BaseContentPage
    {
        public BaseContentMainPage()
        {
        }
    }
}
