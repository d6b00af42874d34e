namespace DevExpress.Utils.Localization.Internal {
	/// <summary>
	/// Holds one active localizer for the whole process, starting with the one it is given.
	/// </summary>
	public class GlobalActiveLocalizerProvider<T> where T : struct {
		XtraLocalizer<T> localizer;
		public GlobalActiveLocalizerProvider(XtraLocalizer<T> defaultLocalizer) {
			this.localizer = defaultLocalizer;
		}
		public XtraLocalizer<T> GetActiveLocalizer() {
			return localizer;
		}
		public void SetActiveLocalizer(XtraLocalizer<T> localizer) {
			this.localizer = localizer;
		}
	}
}
