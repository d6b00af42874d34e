/*
 * Asks Android to open a local file in an installed app that handles the spreadsheet MIME type,
 * and reports whether one was found.
 */
using System;
using Android.Content;
using Java.IO;
using Android.App;

namespace DevExpress.Mobile.Core.Internal
{
	class DroidShellService : IShellService
	{
		#region IShellService implementation

		public bool OpenFile(string path, Xamarin.Forms.View view)
		{
			File file = new File(path);
			Intent intent = new Intent(global::Android.Content.Intent.ActionView);
			global::Android.Net.Uri uri = global::Android.Net.Uri.FromFile(file);
			// The MIME type is fixed, whatever the file's extension.
			intent = intent.SetDataAndType(uri, "application/vnd.ms-excel");
			// NewTask is needed because the activity is started from the application context.
			intent.AddFlags(ActivityFlags.NewTask);
			try
			{
				Application.Context.StartActivity(intent);
				return true;
			}
			catch (ActivityNotFoundException)
			{
				// No app registered for the type is reported as false instead of an exception.
				return false;
			}
		}

		#endregion
	}
}
