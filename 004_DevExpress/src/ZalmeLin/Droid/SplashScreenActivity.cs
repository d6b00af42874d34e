/*
 * Launcher activity shown with the splash theme. On creation it immediately starts MainActivity,
 * and NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.OS;
using View = Android.Views.View;
using Android.Preferences;
using Android.Runtime;
using Android.Widget;
using ZalmeLin.Droid;

namespace ZalmeLin.Droid
{
	[Activity (Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory=true, Label = "倚天财经", Icon = "@drawable/icon")]
	class SplashScreenActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			StartActivity (typeof(MainActivity));
		}
	}
}
