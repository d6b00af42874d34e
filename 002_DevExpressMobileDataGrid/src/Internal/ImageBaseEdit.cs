/*
 * Grid cell editor that shows an Image, created lazily on first access. It converts ImageSource,
 * Stream or byte array edit values into an image source and ignores font color and background
 * color. Focus requests go straight to the Image.
 */
using System;
using System.IO;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class ImageBaseEdit : IBaseEdit {
		Image editor;
		public event EventHandler IsFocusedChanged;
		Color IBaseEdit.FontColor { set { } }
		Color IBaseEdit.BackgroundColor { set { } }
		View IBaseEdit.Editor { get { return Editor; } }
		bool IBaseEdit.UseFormEditorsFont { get; set; }
		object IBaseEdit.EditValue { 
			// The getter returns the converted source, not the object that was assigned.
			get { return Editor.Source; }
			set {
				Editor.Source = TryConvertToImageSource(value);
			}
		}
		bool IBaseEdit.IsFocused {
			get { return Editor.IsFocused; }
			set { 
				if(value) Editor.Focus(); 
				else Editor.Unfocus(); 
			}
		}
		public Image Editor {
			get { 
				if(editor == null) editor = CreateEditor();
				return editor;
			}
		}
		public GridColumn Column { get; set; }
		public Aspect Aspect {
			set { Editor.Aspect = value; }
		}
		public ImageBaseEdit() {
			((IBaseEdit)this).UseFormEditorsFont = false;
		}
		Image CreateEditor() {
			return new Image();
		}
		/// <summary>
		/// The checks run in order ImageSource, Stream, byte array, and any other value, including
		/// null, yields null and clears the image.
		/// </summary>
		ImageSource TryConvertToImageSource(object value) {
			ImageSource imageSource = value as ImageSource;
			if(imageSource != null) return imageSource;
			Stream stream = value as Stream;
			if(stream != null)
				return ImageSource.FromStream(() => stream);
			byte[] imageAsBytes;
			imageAsBytes = value as byte[];
			if(imageAsBytes != null)
				return ImageSource.FromStream(() => new MemoryStream(imageAsBytes));
			return null;
		}
	}
}
