using DevExpress.Utils.Localization;

namespace DevExpress.Utils.Commands {
	/// <summary>
	/// A command acting on a control. UpdateUIState fills a UI state (enabled, visible, checked);
	/// Execute runs the command only when that state is enabled, ForceExecute runs it regardless.
	/// The menu caption is the localizer's text for MenuCaptionStringId.
	/// </summary>
	public abstract class ControlCommand<TControl, TCommandId, TLocalizedStringId> where TControl : class where TLocalizedStringId : struct {
		readonly TControl control;
		protected ControlCommand(TControl control) {
			this.control = control;
		}
		public TControl Control { get { return control; } }
		protected abstract XtraLocalizer<TLocalizedStringId> Localizer { get; }
		public abstract TLocalizedStringId MenuCaptionStringId { get; }
		public virtual string MenuCaption { get { return Localizer.GetLocalizedString(MenuCaptionStringId); } }
		public virtual ICommandUIState CreateDefaultCommandUIState() {
			return new DefaultCommandUIState();
		}
		public virtual void UpdateUIState(ICommandUIState state) {
			UpdateUIStateCore(state);
		}
		protected abstract void UpdateUIStateCore(ICommandUIState state);
		public virtual bool CanExecute() {
			ICommandUIState state = CreateDefaultCommandUIState();
			UpdateUIState(state);
			return state.Enabled;
		}
		public virtual void Execute() {
			ICommandUIState state = CreateDefaultCommandUIState();
			UpdateUIState(state);
			if(state.Enabled)
				ForceExecute(state);
		}
		public abstract void ForceExecute(ICommandUIState state);
		/// <summary>
		/// Hooks around one execution; they do nothing unless overridden.
		/// </summary>
		protected internal virtual void NotifyBeginCommandExecution(ICommandUIState state) { }
		protected internal virtual void NotifyEndCommandExecution(ICommandUIState state) { }
	}
}
