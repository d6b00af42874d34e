namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Selection of one layer: its own row handle (Index) and that row's handle in the layer
	/// beneath (SourceIndex). Linking shares SourceIndex with the lower layer's Index, so the
	/// selected source row is seen by both.
	/// </summary>
	public class GridDataSourceSelection {
		public class SelectionIndex {
			public int Value { get; set; }
		}
		SelectionIndex index = new SelectionIndex();
		SelectionIndex sourceIndex = new SelectionIndex();
		public SelectionIndex Index { get { return index; } }
		public SelectionIndex SourceIndex { get { return sourceIndex; } }
		public void Link(GridDataSourceSelection source) {
			sourceIndex = source.Index;
		}
		public void Unlink() {
			sourceIndex = new SelectionIndex() { Value = sourceIndex.Value };
		}
		/// <summary>
		/// No row is selected.
		/// </summary>
		public void Reset() {
			index.Value = -1;
			sourceIndex.Value = -1;
		}
	}
}
