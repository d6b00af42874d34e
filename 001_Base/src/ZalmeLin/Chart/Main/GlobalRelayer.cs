/*
 * Runs actions and command events on the dispatcher held in Relayer, which must be set before any
 * relay; RunAsync is started at normal priority and is not awaited.
 */
using Base.App.Commands;
using System;

namespace ZalmeLin.Chart.Main {
    public static class GlobalRelayer {
        public static ICoreDispatcher Relayer { get; set; }
        public static void Relay(Action action) {
            Relayer.RunAsync(CoreDispatcherPriority.Normal, () => action());
        }

        internal static event EventHandler<CmdEventArgs> Command;
        internal static Action<object, CmdEventArgs> SharedCmdAction = (cmd, e) => PostCommand(cmd, e);
        internal static void PostCommand(object sender, CmdEventArgs e) {
            // A command with no subscriber is dropped without reaching the dispatcher.
            if(Command != null)
                Relay(() => Command(sender, e));
        }
        public static void PostCommand(object sender, string cmdKey, object[] parameters) {
            PostCommand(sender, new CmdEventArgs(cmdKey, parameters));
        }
    }
}
