/*
 * Reports the platform name and screen dpi for Android.
 */
using System;
using Android.App;

namespace DevExpress.Mobile.Core.Internal {
	class DroidEnvironmentService : IEnvironmentService {
		#region IEnvironmentService implementation

		public string OperatingSystemName {
			get { return "Android"; }
		}

		public int ScreenDpi {
			get {
				// Density 1.5 gives Math.Round(1.5 × 160) = 240 dpi.
				return (int)Math.Round(global::Android.App.Application.Context.Resources.DisplayMetrics.Density * 160f);
			}
		}

		#endregion
	}
}
