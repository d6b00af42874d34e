// Stand-in for the phone (host part): with `--app TYPE` the host starts this activity instead of
// the app's MainLauncher. It starts the grid's and Forms' platform as MainActivity does and loads
// the named Xamarin.Forms.Application in place of the app's (for the grid's example).
using System;
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace PhoneHost
{
	[Activity(MainLauncher = true)]
	class AppActivity : FormsApplicationActivity
	{
		internal static Type AppType;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			DevExpress.Mobile.Forms.Init();
			global::Xamarin.Forms.Forms.Init(this, bundle);
			LoadApplication((Xamarin.Forms.Application)Activator.CreateInstance(AppType));
		}
	}
}
