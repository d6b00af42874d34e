/*
 * Describes one swipe button, with defaults of white text on gray, a width of 100, an empty name
 * and no auto-close on tap.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    public class SwipeButtonInfo {
        string caption = string.Empty;
        double width = 100;
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public string ButtonName { get; set; }
        public string Caption {
            // While caption equals string.Empty the getter returns ButtonName, so ButtonName
            // "Delete" yields Caption "Delete".
            get {
                if (caption == string.Empty)
                    return ButtonName;
                return caption;
            }
        }
        public double Width {
            get { return width; }
            set { width = value; }
        }
        public bool AutoCloseOnTap { get; set; }
        public SwipeButtonInfo() {
            TextColor = Color.White;
            BackgroundColor = Color.Gray;
            ButtonName = string.Empty;
            AutoCloseOnTap = false;
        }
    }
}
