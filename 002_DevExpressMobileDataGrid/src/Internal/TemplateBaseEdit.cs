/*
 * An edit adapter whose view is built once, on first use, from the template column's
 * DisplayTemplate, with value and focus routed through the CellView that contains that view.
 */
using Xamarin.Forms;
using DevExpress.Mobile.Core;
using System;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class TemplateBaseEdit : IBaseEdit {
		View editor;
		/// <summary>
		/// The setter casts, so assigning a column that is not a TemplateColumn throws
		/// InvalidCastException.
		/// </summary>
		GridColumn IBaseEdit.Column { get { return this.Column; } set { this.Column = (TemplateColumn)value; } }
		public TemplateColumn Column { get; set; }
		Color IBaseEdit.BackgroundColor { set {  } }
		Color IBaseEdit.FontColor { set {  } }
		View IBaseEdit.Editor { get { return this.Editor; } }
		bool IBaseEdit.UseFormEditorsFont { get; set; }
		/// <summary>
		/// Walks up from the editor; the first CellView wins, but reaching GridControl first yields
		/// null.
		/// </summary>
		CellView Parent { 
			get {
				VisualElement visualElement = VisualElementHelper.GetParentView(this.Editor);
				while(visualElement != null) {
					if (visualElement is GridControl)
						return null;
					else if(visualElement is CellView)
						return (CellView)visualElement;
					visualElement = VisualElementHelper.GetParentView(visualElement);
				}
				return null;
			} 
		}
		public View Editor {
			get {
				if (editor == null)
					editor = CreateEditor();
				return editor;
			}
		}
		/// <summary>
		/// Reads and writes the Value of the cell's CellData binding context; without a cell or
		/// CellData, get returns null and set does nothing.
		/// </summary>
		object IBaseEdit.EditValue { 
			get { 
				if (Parent != null) {
					CellData data = Parent.BindingContext as CellData;
					if (data != null)
						return data.Value;
				}
				return null;
			}
			set { 
				if (Parent != null) {
					CellData data = Parent.BindingContext as CellData;
					if (data != null)
						data.Value = value;
				}
			} 
		}
		/// <summary>
		/// Parent is not checked for null, so the editor must sit inside a cell.
		/// </summary>
		bool IBaseEdit.IsFocused {
			get { return Parent.IsFocused; }
			set {
				if(value)
					Parent.Focus();
				else
					Parent.Unfocus();
			}
		}
		public event EventHandler IsFocusedChanged;
		public TemplateBaseEdit() {
			((IBaseEdit)this).UseFormEditorsFont = false;
		}
		/// <summary>
		/// Needs Column set and a template whose content is a View; both focus events raise
		/// IsFocusedChanged.
		/// </summary>
		protected virtual View CreateEditor() {
			View view = Column.DisplayTemplate.CreateContent() as View;
			view.Focused += (sender, e) => { this.RaiseIsFocusedChanged(); };
			view.Unfocused += (sender, e) => { this.RaiseIsFocusedChanged(); };
			return view;
		}
		protected void RaiseIsFocusedChanged() {
			if(IsFocusedChanged != null)
				IsFocusedChanged(this, EventArgs.Empty);
		}
	}
}
