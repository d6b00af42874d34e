/*
 * Creates DroidThread instances and exposes the current thread id and sleep through Java's Thread
 * class.
 */
using System;
using Java.Lang;

namespace DevExpress.Mobile.Core.Internal {
	class DroidThreadFactoryService : IThreadFactoryService {
		#region IThreadFactoryService implementation

		public IThread CreateThread(Action action) {
			return new DroidThread(action);
		}

		public int GetCurrentThreadId() {
			// The Java thread id is a long and is narrowed to int.
			return (int)Thread.CurrentThread().Id;
		}

		public void Sleep(int milliseconds) {
			Thread.Sleep(milliseconds);
		}

		#endregion
	}

}
