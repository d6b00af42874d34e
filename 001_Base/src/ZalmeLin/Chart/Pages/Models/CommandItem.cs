/*
 * Pairs a display name with an optional tag object for a command entry.
 */
using Base;

namespace ZalmeLin.Chart.Pages.Models
{
    public class CommandItem
    {
        public string Name { get; set; }

        public object Tag = null;

        public CommandItem(string n, object t = null)
        {
            Name = n;
            Tag = t;
        }
    }
}
