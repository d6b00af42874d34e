using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Queues work for the main thread and runs it in order in one pass; work queued while a pass
	/// runs joins that pass.
	/// </summary>
	public class ActionDispatcher {
		static readonly ActionDispatcher backgroudDispatcher = new ActionDispatcher();
		public static ActionDispatcher BackgroudDispatcher { get { return backgroudDispatcher; } }
		readonly Queue<Action> actions = new Queue<Action>();
		bool scheduled;
		public void Equeue(Action action) {
			lock(actions) {
				actions.Enqueue(action);
				if(scheduled)
					return;
				scheduled = true;
			}
			Device.BeginInvokeOnMainThread(Run);
		}
		void Run() {
			while(true) {
				Action action;
				lock(actions) {
					if(actions.Count == 0) {
						scheduled = false;
						return;
					}
					action = actions.Dequeue();
				}
				action();
			}
		}
	}
}
