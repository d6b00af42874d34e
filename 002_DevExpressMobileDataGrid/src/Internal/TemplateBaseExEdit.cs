/*
 * The same edit adapter for a TemplateColumnEx; the view comes from the column's CreateView, with
 * the isEditor flag given at construction, and is created once on first use.
 */
using Xamarin.Forms;
using DevExpress.Mobile.Core;
using System;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class TemplateBaseExEdit : IBaseEdit {
		bool isEditor;
		View editor;
		/// <summary>
		/// The setter casts, so a column that is not a TemplateColumnEx throws
		/// InvalidCastException.
		/// </summary>
		GridColumn IBaseEdit.Column { get { return this.Column; } set { this.Column = (TemplateColumnEx)value; } }
		public TemplateColumnEx Column { get; set; }
		Color IBaseEdit.BackgroundColor { set {  } }
		Color IBaseEdit.FontColor { set {  } }
		View IBaseEdit.Editor { get { return this.Editor; } }
		bool IBaseEdit.UseFormEditorsFont { get; set; }
		/// <summary>
		/// Walks ParentView upward; the first CellView wins, but reaching GridControl first yields
		/// null.
		/// </summary>
		CellView Parent {
			get {
				VisualElement visualElement = Editor.ParentView;
				while(visualElement != null) {
					if(visualElement is GridControl)
						return null;
					else if(visualElement is CellView)
						return (CellView)visualElement;
					visualElement = visualElement.ParentView;
				}
				return null;
			}
		}
		public View Editor {
			get {
				if(editor == null)
					editor = CreateEditor();
				return editor;
			}
		}
		/// <summary>
		/// Without a cell or a CellData binding context, get returns null and set does nothing.
		/// </summary>
		object IBaseEdit.EditValue {
			get {
				if(Parent != null) {
					CellData data = Parent.BindingContext as CellData;
					if(data != null)
						return data.Value;
				}
				return null;
			}
			set {
				if(Parent != null) {
					CellData data = Parent.BindingContext as CellData;
					if(data != null)
						data.Value = value;
				}
			}
		}
		bool IBaseEdit.IsFocused {
			// Parent is not checked for null, so the editor must be inside a cell.
			get { return Parent.IsFocused; }
			set {
				if(value)
					Parent.Focus();
				else
					Parent.Unfocus();
			}
		}
		public event EventHandler IsFocusedChanged;
		public TemplateBaseExEdit(bool isEditor) {
			this.isEditor = isEditor;
			((IBaseEdit)this).UseFormEditorsFont = false;
		}
		protected virtual View CreateEditor() {
			return Column.CreateView(isEditor);
		}
	}
}
