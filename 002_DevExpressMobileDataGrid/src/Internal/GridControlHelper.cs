namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// What the platform project reports about itself: its grid renderer is loaded, and its
	/// platform services are registered (DevExpress.Mobile.Forms.Init).
	/// </summary>
	public static class GridControlHelper {
		static bool rendererLoaded;
		static bool platformInitialized;
		public static void SetRendererLoaded(bool value) {
			rendererLoaded = value;
		}
		public static void SetPlatformInitialized(bool value) {
			platformInitialized = value;
		}
	}
}
