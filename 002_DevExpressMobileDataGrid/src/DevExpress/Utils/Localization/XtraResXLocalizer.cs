using System.Resources;

namespace DevExpress.Utils.Localization {
	/// <summary>
	/// Reads each id's text, under the id's name, from the ResourceManager that
	/// CreateResourceManagerCore makes; when the resource or the key is missing (or empty), the
	/// wrapped localizer answers.
	/// </summary>
	public abstract class XtraResXLocalizer<T> : XtraLocalizer<T> where T : struct {
		readonly XtraLocalizer<T> embeddedLocalizer;
		ResourceManager manager;

		protected XtraResXLocalizer(XtraLocalizer<T> embeddedLocalizer) {
			this.embeddedLocalizer = embeddedLocalizer;
		}
		protected abstract ResourceManager CreateResourceManagerCore();
		public override string GetLocalizedString(T id) {
			if(manager == null)
				manager = CreateResourceManagerCore();
			string result = null;
			try {
				if(manager != null)
					result = manager.GetString(id.ToString());
			} catch(MissingManifestResourceException) {
			}
			if(string.IsNullOrEmpty(result))
				result = embeddedLocalizer.GetLocalizedString(id);
			return result;
		}
		protected override void PopulateStringTable() {
		}
		public override XtraLocalizer<T> CreateResXLocalizer() {
			return this;
		}
		/// <summary>
		/// Makes the resource manager again on the next lookup, so it follows the current culture.
		/// </summary>
		public override void Reset() {
			manager = null;
			embeddedLocalizer.Reset();
		}
	}
}
