/*
 * Describes one popup menu entry whose click first raises the item's own Click event and then runs
 * its Command, passing the item itself as the command parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    public class PopupMenuItem {
        ICommand command;
        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool IsCheckable { get; set; }
        public ICommand Command {
            get { return command; }
            set { command = value; }
        }
        event EventHandler Click;
        /// <summary>
        /// Click handlers run before the command executes, and each step is skipped when nothing is
        /// attached to it.
        /// </summary>
        protected internal virtual void OnClick() {
            RaiseClick();
            ExecuteCommand();
        }
        protected internal virtual void RaiseClick() {
            if (Click != null) 
                Click(this, EventArgs.Empty);
        }
        protected internal virtual void ExecuteCommand() {
            if (Command != null)
                Command.Execute(this);
        }
    }
}
