using System.Collections.Generic;
using DevExpress.Utils.Localization.Internal;

namespace DevExpress.Utils.Localization {
	/// <summary>
	/// Gives the text for each id of T from a table that PopulateStringTable fills on first use.
	/// An id with no text gives an empty string. Active is the localizer the provider holds.
	/// </summary>
	public abstract class XtraLocalizer<T> where T : struct {
		static GlobalActiveLocalizerProvider<T> activeLocalizerProvider;
		Dictionary<T, string> stringTable;

		public static XtraLocalizer<T> Active {
			get { return activeLocalizerProvider != null ? activeLocalizerProvider.GetActiveLocalizer() : null; }
			set {
				if(activeLocalizerProvider != null)
					activeLocalizerProvider.SetActiveLocalizer(value);
			}
		}
		public static void SetActiveLocalizerProvider(GlobalActiveLocalizerProvider<T> provider) {
			activeLocalizerProvider = provider;
		}

		public virtual string GetLocalizedString(T id) {
			if(stringTable == null) {
				stringTable = new Dictionary<T, string>();
				PopulateStringTable();
			}
			string result;
			return stringTable.TryGetValue(id, out result) ? result : string.Empty;
		}
		protected void AddString(T id, string str) {
			stringTable[id] = str;
		}
		protected abstract void PopulateStringTable();
		public abstract XtraLocalizer<T> CreateResXLocalizer();
		/// <summary>
		/// Drops the cached texts, so the next lookup builds them again (after a culture change).
		/// </summary>
		public virtual void Reset() {
			stringTable = null;
		}
	}
}
