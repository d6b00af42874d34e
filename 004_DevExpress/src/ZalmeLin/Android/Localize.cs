/*
 * Builds a .NET CultureInfo from Android's default locale by replacing underscores with hyphens,
 * for example en_US becomes en-US. GetCurrentCultureInfo returns that culture, and SetLocale
 * applies it to the thread.
 */
using System;
using System.Globalization;
using System.Threading;
using Java.Util;
using ZalmeLin.Droid;

namespace ZalmeLin.Android
{

    class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            var androidLocale = Java.Util.Locale.Default;
            var netLanguage = androidLocale.ToString().Replace("_", "-");

            // Logs the Android and .NET names and the thread's current cultures before returning.
            Console.WriteLine("android:" + androidLocale.ToString());
            Console.WriteLine("net:" + netLanguage);
            Console.WriteLine(Thread.CurrentThread.CurrentCulture);
            Console.WriteLine(Thread.CurrentThread.CurrentUICulture);
            return new CultureInfo(netLanguage);
        }

        public void SetLocale()
        {
            var ci = new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-"));

            // Only the calling thread's culture and UI culture change.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
