/*
 * A text cell editor. TextBaseEdit builds a TextEditor (a Xamarin.Forms Editor subclass) on first
 * use, styles it from the theme's editor customizer, and exposes it through IBaseEdit, where
 * EditValue maps to the editor's Text. TextEditor adds background, font and alignment properties
 * and raises OnBackgroundChanged whenever its background is set. When it has a TextChangedCommand,
 * it forwards text and focus changes to that command. The editor's Focused and Unfocused events
 * surface as TextBaseEdit.IsFocusedChanged. Binding the edit value puts a two-way binding on the
 * editor's Text.
 */
using DevExpress.Mobile.DataGrid.Theme;
using System;
using System.Windows.Input;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class TextEditor : Editor {
		private TextAlignment verticalAlignment;
		private bool singleLine;
		private Color backgroundColor;
		private ICommand textChangedCommand;
		public TextEditor() {
			// The constructor goes through the property setter, so centering here raises a
			// VerticalAlignment change notification if the value differs.
			VerticalTextAlignment = TextAlignment.Center;
		}
		public event EventHandler OnBackgroundChanged;
		private void RaiseOnBackgroundChanged() {
			if(OnBackgroundChanged != null) {
				OnBackgroundChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// This property hides the inherited BackgroundColor, so code that sets it through a
		/// VisualElement reference reaches the base property instead. Every assignment raises
		/// OnBackgroundChanged, even one with an unchanged value.
		/// </summary>
		public Color BackgroundColor {
			get { return backgroundColor; }
			set {
				backgroundColor = value;
				RaiseOnBackgroundChanged();
			}
		}
		public event EventHandler OnSingleLineChanged;
		/// <summary>
		/// Property name that the VerticalTextAlignment setter passes to OnPropertyChanged.
		/// </summary>
		public static string VerticalAlignmentProperty = "VerticalAlignment";
		protected override void OnPropertyChanged(string propertyName = null) {
			base.OnPropertyChanged(propertyName);
			if(TextChangedCommand != null) {
				// A Text change runs the command with the new text when CanExecute(false) allows
				// it. An IsFocused change also passes the text, but only when CanExecute(true)
				// allows it. The boolean tells the command which of the two cases is asking.
				if (propertyName == "Text" && TextChangedCommand.CanExecute(false)) {
					TextChangedCommand.Execute(Text);
				} else if (propertyName == "IsFocused" && TextChangedCommand.CanExecute(true)) {
					TextChangedCommand.Execute(Text);
				}
			}
		}
		public Font Font { get; set; }
		public TextAlignment HorizontalTextAlignment { get; set; }
		public TextAlignment VerticalTextAlignment {
			get { return verticalAlignment; }
			set {
				if(verticalAlignment != value) {
					verticalAlignment = value;
					OnPropertyChanged(VerticalAlignmentProperty);
				}
			}
		}
		public bool SingleLine {
			get { return singleLine; }
		}
		public ICommand TextChangedCommand {
			get { return textChangedCommand; }
		}
		public Color FontColor { get; set; }
	}
	public class TextBaseEdit : IBaseEdit, IBindableEditValue {
		#region IBaseEdit Members
		/// <summary>
		/// A font colour set through IBaseEdit is discarded; the editor's FontColor comes from the
		/// theme in CreateTextEditor.
		/// </summary>
		Color IBaseEdit.FontColor {
			set {
			}
		}
		Color IBaseEdit.BackgroundColor {
			set {
				// Reading Editor here creates the editor if needed, and the TextEditor setter then
				// fires OnBackgroundChanged.
				Editor.BackgroundColor = value;
			}
		}
		View IBaseEdit.Editor {
			get { return Editor; }
		}
		bool IBaseEdit.UseFormEditorsFont { get; set; }
		object IBaseEdit.EditValue {
			// Reads go through ConvertValue, so subclasses can return a typed value. Writes store
			// value.ToString(), and null clears the text.
			get { return ConvertValue(Editor.Text); }
			set { Editor.Text = value != null ? value.ToString() : null; }
		}
		bool IBaseEdit.IsFocused {
			get { return Editor.IsFocused; }
			set {
				// Focus and Unfocus trigger the editor's Focused and Unfocused events, which raise
				// IsFocusedChanged through the handlers attached in CreateTextEditor.
				if(value)
					Editor.Focus();
				else
					Editor.Unfocus();
			}
		}
		#endregion
		private TextEditor editor = null;
		public event EventHandler IsFocusedChanged;
		/// <summary>
		/// Built on first access, and CreateTextEditor reads Column and UseFormEditorsFont only at
		/// that moment. Set them before anything reads Editor.
		/// </summary>
		public TextEditor Editor {
			get {
				if(editor == null) {
					editor = CreateEditor();
				}
				return editor;
			}
		}
		public GridColumn Column { get; set; }
		/// <summary>
		/// UseFormEditorsFont starts false, so the editor gets the customizer's regular font unless
		/// the flag is switched on before Editor is first read.
		/// </summary>
		public TextBaseEdit() {
			((IBaseEdit)this).UseFormEditorsFont = false;
		}
		protected virtual object ConvertValue(string text) {
			return text;
		}
		protected virtual TextEditor CreateEditor() {
			TextEditor editor = CreateTextEditor();
			editor.Keyboard = Keyboard.Text;
			SetEditorLayoutOptions(editor);
			return editor;
		}
		protected TextEditor CreateTextEditor() {
			TextEditor textEditor = new TextEditor();
			textEditor.Focused += (s, e) => {
				RaiseIsFocusedChanged();
			};
			textEditor.Unfocused += (s, e) => {
				RaiseIsFocusedChanged();
			};
			// Theme colours and fonts are read once here, when the editor is built.
			IEditorCustomizer customizer = ThemeManager.Theme.EditorCustomizer;
			textEditor.BackgroundColor = customizer.EditorBackgroundColor;
			textEditor.FontColor = customizer.Font.Color;
			if(((IBaseEdit)this).UseFormEditorsFont)
				textEditor.Font = customizer.FormEditorsFont.FontObject;
			else
				textEditor.Font = customizer.Font.FontObject;
			// Without a column, HorizontalTextAlignment keeps its default.
			if(Column != null) {
				textEditor.HorizontalTextAlignment = Column.GetTextContentAlignment();
			}
			// The constructor already centered the editor, so this setter call finds the value
			// unchanged and raises no notification.
			textEditor.VerticalTextAlignment = TextAlignment.Center;
			return textEditor;
		}
		internal static void SetEditorLayoutOptions(View editor) {
			editor.HorizontalOptions = LayoutOptions.FillAndExpand;
			editor.VerticalOptions = LayoutOptions.FillAndExpand;
		}
		void IBindableEditValue.CreateEditValueBinding(string bindingPath, object bindingContext) {
			CreateEditValueBinding(bindingPath, bindingContext);
		}
		protected virtual void CreateEditValueBinding(string bindingPath, object bindingContext) {
			// Xamarin.Forms.Editor is fully qualified because inside this class the name Editor
			// denotes the property. The two-way binding carries edits back to the path on
			// bindingContext.
			Editor.SetBinding(Xamarin.Forms.Editor.TextProperty, new Binding(bindingPath, BindingMode.TwoWay));
			Editor.BindingContext = bindingContext;
		}
		protected void RaiseIsFocusedChanged() {
			if(IsFocusedChanged != null)
				IsFocusedChanged(this, EventArgs.Empty);
		}
	}
}
