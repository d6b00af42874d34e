/*
 * List view whose rows are text cells showing each item's Code as text and Name as detail.
 */
using Xamarin.Forms;

namespace ZalmeLin.Pages
{
    class CommandListView : ListView
    {
        public CommandListView()
        {
            ItemTemplate = new DataTemplate(typeof(TextCell));
            ItemTemplate.SetBinding(TextCell.TextProperty, "Code");
            ItemTemplate.SetBinding(TextCell.DetailProperty, "Name");         
        }
    }
}
