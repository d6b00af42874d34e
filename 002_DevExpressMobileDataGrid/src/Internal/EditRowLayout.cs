/*
 * Holds at most one EditRowContainer as an overlay and places it at the bounds given to
 * SetEditRowBounds, offset by the layout's own origin. OpenEditRow primes the shared content
 * provider with the values container and row handle before creating the container. It then adds
 * the container, forces its layout and focuses the starting cell. CloseEditRow removes the
 * container again.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class EditRowLayout : Layout<VirtualRowContainer> {
		readonly EditRowContentProvider editRowContentProvider;
		readonly ISelectedRowHandleProvider selectedRowHandleProvider;
		Rectangle editRowBounds;
		EditRowContainer editRowContainer;
		public EditRowLayout(EditRowContentProvider editRowContentProvider, ISelectedRowHandleProvider selectedRowHandleProvider) {
			this.editRowContentProvider = editRowContentProvider;
			this.selectedRowHandleProvider = selectedRowHandleProvider;
			InputTransparent = true;
		}
		protected override void LayoutChildren(double x, double y, double width, double height) {
			if(editRowContainer != null) {
				// Example: stored bounds (10, 40, 300, 44) inside a layout at x 5, y 5 give (15,
				// 45, 300, 44).
				Rectangle r = new Rectangle(editRowBounds.X + x, editRowBounds.Y + y, editRowBounds.Width, editRowBounds.Height);
				editRowContainer.Layout(r);
				((ILayoutAccess)editRowContainer).Bounds = r;
			}
		}
		/// <summary>
		/// Only stores the rectangle, which takes effect on the next LayoutChildren pass.
		/// </summary>
		public void SetEditRowBounds(Rectangle bounds) {
			editRowBounds = bounds;
		}
		public void OpenEditRow(int rowHandle, int cellIndex, EditValuesContainer valuesContainer) {
			editRowContentProvider.ValuesContainer = valuesContainer;
			editRowContentProvider.EdititngRowHandle = rowHandle;
			editRowContainer = new EditRowContainer(editRowContentProvider, rowHandle, selectedRowHandleProvider, cellIndex);
			Children.Add(editRowContainer);
			// Layout is forced before TakeInput, which looks up the starting cell in the
			// container's Cells.
			editRowContainer.ForceLayout();
			editRowContainer.TakeInput();
		}
		public void CloseEditRow() {
			Children.Remove(editRowContainer);
			// Clearing the field makes LayoutChildren skip placement until a row is opened again.
			editRowContainer = null;
		}
	}
}
