/*
 * Turns a cell value into display text. The format may be a bare .NET format specifier or a full
 * composite format string. When formatting throws, it falls back to ToString, and then to an empty
 * string.
 */
using System;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class DisplayTextHelper {
		static DisplayTextHelper instance;
		/// <summary>
		/// Created on first access and shared afterwards.
		/// </summary>
		public static DisplayTextHelper Instance {
			get {
				if (instance == null)
					instance = new DisplayTextHelper();
				return instance;
			}
		}
		DisplayTextHelper() { }
		public string GetDisplayText(string displayFormat, object value) {
			if (value == null)
				return string.Empty;
			string formatString = CreateFormatString(displayFormat);
			try {
				return string.Format(formatString, value);
			} catch {
				try {
					return value.ToString();
				} catch {
					return string.Empty;
				}
			}
		}
		/// <summary>
		/// Example: "N2" becomes "{0:N2}"; "Total: {0}" has "{0" at index 7 and a later "}", so it
		/// is used unchanged.
		/// </summary>
		string CreateFormatString(string displayFormat) {
			if (string.IsNullOrEmpty(displayFormat))
				return "{0}";
			int formatIndex = displayFormat.IndexOf("{0");
			if (formatIndex >= 0 && displayFormat.IndexOf("}") > formatIndex)
				return displayFormat;
			return "{0:" + displayFormat + "}";
		}
	}
}
