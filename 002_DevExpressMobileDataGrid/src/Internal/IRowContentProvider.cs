namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// What a row container asks for its cells: counts and sizes, the cell views (recycled) and
	/// their data, group rows, and the delegate told when the content changes.
	/// </summary>
	public interface IRowContentProvider {
		int RowCount { get; }
		int GroupCount { get; }
		int CellsCount { get; }
		double RowWidth { get; }
		double VisibleRowWidth { get; }
		double HorizontalOffset { get; }
		double GetRowHeight(int rowHandle);
		double GetCellWidth(int cellHandle);
		FixedStyle GetFixedStyle(int cellHandle);
		GridColumn GetColumn(int cellHandle);
		BaseCellView CreateView(int cellHandle);
		void ReleaseView(BaseCellView cellView);
		CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData);
		void RaiseFormatCell(CellView cellView);
		IGroupInfo GetGroup(int rowHandle);
		GroupData GetGroupData(int rowHandle);
		void RegisterDelegate(IRowContentProviderDelegate providerDelegate);
	}
}
