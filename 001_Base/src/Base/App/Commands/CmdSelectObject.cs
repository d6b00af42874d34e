/*
 * Command bound to the key "SelectObject"; it adds nothing to CmdBase.
 */
using System;

namespace Base.App.Commands
{
    class CmdSelectObject : CmdBase
    {
        public CmdSelectObject(Action<object, CmdEventArgs> action) : base("SelectObject", action) { }
    }
}
