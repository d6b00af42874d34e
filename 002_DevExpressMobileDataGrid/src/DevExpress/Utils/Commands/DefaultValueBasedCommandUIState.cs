namespace DevExpress.Utils.Commands {
	/// <summary>
	/// A UI state held in memory, for commands not bound to a visible element. It starts enabled
	/// and visible.
	/// </summary>
	public class DefaultCommandUIState : ICommandUIState {
		bool enabled = true;
		bool visible = true;
		bool isChecked;
		public bool Enabled { get { return enabled; } set { enabled = value; } }
		public bool Visible { get { return visible; } set { visible = value; } }
		public bool Checked { get { return isChecked; } set { isChecked = value; } }
		public virtual object EditValue { get; set; }
	}
	/// <summary>
	/// A UI state carrying a typed value (for example the hit info of a gesture); EditValue reads
	/// and writes the same value.
	/// </summary>
	public class DefaultValueBasedCommandUIState<T> : DefaultCommandUIState {
		public T Value { get; set; }
		public override object EditValue {
			get { return Value; }
			set { Value = (T)value; }
		}
	}
}
