/*
 * Queues each action onto the UI thread; the integer argument is ignored.
 */
using System;
using Xamarin.Forms;

namespace ZalmeLin.Common
{
    class SkyCoreDispatcher : ICoreDispatcher
    {
		public void RunAsync(int v, Action p)
		{
			Xamarin.Forms.Device.BeginInvokeOnMainThread (p);
		}
		}
}
