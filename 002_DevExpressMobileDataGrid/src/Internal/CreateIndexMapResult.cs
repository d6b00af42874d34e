using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A new index map and where the selection goes with it.
	/// </summary>
	public class CreateIndexMapResult {
		public IList<int> IndexMap { get; set; }
		public bool ShouldResetSelection { get; set; }
		public int NewSelectionRow { get; set; }
	}
}
