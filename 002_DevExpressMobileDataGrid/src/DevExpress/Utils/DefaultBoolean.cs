namespace DevExpress.Utils {
	/// <summary>
	/// A three-way setting: Default takes the value from the owner (for example the grid's own
	/// setting for a column's AllowSort).
	/// </summary>
	public enum DefaultBoolean {
		Default,
		True,
		False
	}
}
