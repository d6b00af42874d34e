/*
 * Wraps a Java thread that runs the given action, exposing only start and join.
 */
using System;
using System.Linq;

namespace DevExpress.Mobile.Core.Internal
{
	class DroidThread : IThread
	{
		#region IThread implementation

		public void Start()
		{
			thread.Start();
		}

		public void Join()
		{
			thread.Join();
		}

		#endregion

		readonly Java.Lang.Thread thread;

		public DroidThread(Action action)
		{
			// The thread is only created here; nothing runs until Start.
			thread = new Java.Lang.Thread(action);
		}
	}
}
