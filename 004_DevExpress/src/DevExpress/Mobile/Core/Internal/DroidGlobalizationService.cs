/*
 * Gets and sets the current thread's culture and UI culture, and reads the device locale as a
 * CultureInfo.
 */
using System;
using System.Threading;
using System.Globalization;
using Java.Util;

namespace DevExpress.Mobile.Core.Internal
{
	class DroidGlobalizationService : IGlobalizationService
	{
		#region IGlobalizationService implementation

		public CultureInfo CurrentCulture
		{
			get { return Thread.CurrentThread.CurrentCulture; }
			set { Thread.CurrentThread.CurrentCulture = value; }
		}

		public CultureInfo CurrentUICulture
		{
            get { return Thread.CurrentThread.CurrentUICulture; }
            set { Thread.CurrentThread.CurrentUICulture = value; }
		}

		public CultureInfo CurrentOSCulture
		{
			get
			{
				// Java locales use underscores, such as en_US, so replacing them gives the en-US
				// form that CultureInfo accepts.
				return new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-"));
			}
		}

		#endregion
	}
}
