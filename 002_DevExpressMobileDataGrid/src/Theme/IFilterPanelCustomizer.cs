namespace DevExpress.Mobile.DataGrid.Theme {
	/// <summary>
	/// The theme's settings for the filter panel and the auto-filter panel (the customizers only
	/// take values).
	/// </summary>
	public interface IFilterPanelCustomizer {
	}
	public interface IAutoFilterPanelCustomizer {
	}
}
