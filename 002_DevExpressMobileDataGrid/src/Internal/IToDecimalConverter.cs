namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Turns a field value into a number for sums and averages.
	/// </summary>
	public interface IToDecimalConverter {
		decimal ToDecimal(object value);
	}
}
