namespace DevExpress.Utils.Commands {
	/// <summary>
	/// What a command reports to the element that shows it (a menu item, a gesture): whether it
	/// may run, whether it is shown and checked, and the value it carries.
	/// </summary>
	public interface ICommandUIState {
		bool Enabled { get; set; }
		bool Visible { get; set; }
		bool Checked { get; set; }
		object EditValue { get; set; }
	}
}
