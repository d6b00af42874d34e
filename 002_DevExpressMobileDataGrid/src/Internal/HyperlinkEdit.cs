using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A link: EditValue is the address and Text the words shown for it. Without a value (null or
	/// NullValue) NullText is shown instead. Each change is raised under the property's name.
	/// </summary>
	public class HyperlinkEdit : View {
		object editValue;
		object nullValue;
		string text;
		string nullText;
		public object EditValue {
			get { return editValue; }
			set { if(!Equals(editValue, value)) { editValue = value; OnPropertyChanged(); } }
		}
		public object NullValue {
			get { return nullValue; }
			set { if(!Equals(nullValue, value)) { nullValue = value; OnPropertyChanged(); } }
		}
		public string Text {
			get { return text; }
			set { if(text != value) { text = value; OnPropertyChanged(); } }
		}
		public string NullText {
			get { return nullText; }
			set { if(nullText != value) { nullText = value; OnPropertyChanged(); } }
		}
		/// <summary>
		/// NullText without a value; else Text, or the value itself when Text is not set.
		/// </summary>
		public string DisplayText {
			get {
				if(EditValue == null || Equals(EditValue, NullValue))
					return NullText;
				return Text ?? EditValue.ToString();
			}
		}
	}
}
