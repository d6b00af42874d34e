/*
 * Base for keyed commands: a subclass fixes a key string and a callback. Execute marks the command
 * as run, then calls the callback with a CmdEventArgs built from the key and the parameter.
 */
using System;

namespace Base.App.Commands
{
    abstract class CmdBase
    {
        readonly Action<object, CmdEventArgs> action;
        protected string KeyCommand;
        protected bool IsExecuted;

        public void Execute(object sender, object parameter)
        {
            IsExecuted = true;
            PostCommand(sender, parameter);
        }

        protected CmdBase(string keyCommand, Action<object, CmdEventArgs> action)
        {
            this.action = action;
            KeyCommand = keyCommand;
        }

        void PostCommand(object sender, object parameter)
        {
            // An array parameter is passed on as the argument list as it is. Any other value, null
            // included, is wrapped as a single element.
            if (parameter != null && parameter.GetType().IsArray)
            {
                action.Invoke(sender, new CmdEventArgs(KeyCommand, (object[])parameter));
            }
            else
            {
                action.Invoke(sender, new CmdEventArgs(KeyCommand, new object[] { parameter }));
            }
        }
    }
}
