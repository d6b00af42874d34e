namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Groups text by its first letter, upper-cased.
	/// </summary>
	public class AlphabeticalRowData : TransformedRowData {
		protected override object TransformValue(object value) {
			string text = value as string;
			if(string.IsNullOrEmpty(text))
				return value;
			return char.ToUpperInvariant(text[0]).ToString();
		}
	}
}
