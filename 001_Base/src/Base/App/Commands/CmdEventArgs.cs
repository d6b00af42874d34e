/*
 * Carries a command key and its argument list. Parameters wraps the given array without copying
 * it, so it shares the array's fixed size.
 */
using System;
using System.Collections.ObjectModel;

namespace Base.App.Commands
{
    sealed class CmdEventArgs : EventArgs
    {
        public Collection<object> Parameters { get; private set; }

        public string CmdKey { get; private set; }

        public CmdEventArgs(string cmdKey, object[] parameters)
        {
            CmdKey = cmdKey;
            Parameters = new Collection<object>(parameters);
        }
    }
}
