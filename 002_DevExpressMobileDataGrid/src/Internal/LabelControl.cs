/*
 * A Label subclass that adds LabelText, which skips writes of an unchanged string, and underline
 * and strikeout flags that announce only real changes.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using Xamarin.Forms;
    public class LabelControl : Label {
        private bool fontUnderline;
        private bool fontStrikeout;
        public string LabelText {
            get {
                return base.Text;
            }
            set {
                if(base.Text == value) {
                    return;
                }
                base.Text = value;
            }
        }
        public bool FontUnderline {
            get {
                return this.fontUnderline;
            }
            set {
                // Setting the same value returns before either notification, so listeners get one
                // PropertyChanging and PropertyChanged pair per actual change.
                if(this.FontUnderline == value) {
                    return;
                }
                this.OnPropertyChanging("FontUnderline");
                this.fontUnderline = value;
                this.OnPropertyChanged("FontUnderline");
            }
        }
        public bool FontStrikeout {
            get {
                return this.fontStrikeout;
            }
            set {
                if(this.FontStrikeout == value) {
                    return;
                }
                this.OnPropertyChanging("FontStrikeout");
                this.fontStrikeout = value;
                this.OnPropertyChanged("FontStrikeout");
            }
        }
    }
}
