/*
 * Keeps one lazily created manager that holds the active grid theme and exposes it through the
 * static Theme and ThemeName properties. The manager is built on first access to either property
 * and starts with the default theme, which depends on platform and idiom. Handlers are registered
 * by weak reference. AcquirePlatformImageSource is the path the Light customizers use to turn
 * image names into image sources.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class ThemeManager {
        static ThemeManager defaultManager;
        /// <summary>
        /// The manager is created on the first read, and later reads return the same instance.
        /// </summary>
        static ThemeManager DefaultManager {
            get {
                if (defaultManager == null)
                    defaultManager = new ThemeManager();
                return defaultManager;
            }
        }

        public static ThemeBase Theme { get { return DefaultManager.InnerTheme; } }
        public static string ThemeName { get { return DefaultManager.InnerThemeName; } }

        /// <summary>
        /// Weak references let a registered handler be collected even while it stays in this list.
        /// </summary>
        static List<WeakReference<IThemeChangingHandler>> ThemeChangedHandlers = new List<WeakReference<IThemeChangingHandler>>();
        ThemeBase theme;
        ThemeBase InnerTheme { get { return theme; } }
        string InnerThemeName { get { return InnerTheme.Name; } }

        ThemeManager() {
            // Goes through the "Default" case, so the starting theme comes from
            // CreateDefaultTheme.
            theme = CreateThemeFromName("Default");
        }

        public static void AddThemeChangedHandler(IThemeChangingHandler handler) {
            ThemeChangedHandlers.Add(new WeakReference<IThemeChangingHandler>(handler));
        }

        /// <summary>
        /// Unknown names, including null, fall back to the default theme.
        /// </summary>
        ThemeBase CreateThemeFromName(string name) {
            switch (name) {
                case "Default":
                    {
                        return CreateDefaultTheme();
                    }
                case "Dark":
                    {
                        return new DarkTheme();
                    }
                case "Light":
                    {
                        return new LightTheme();
                    }
            }
            return CreateDefaultTheme();
        }

        ThemeBase CreateDefaultTheme() {
            // && binds tighter than ||, so Light is chosen on any iOS device or on a Windows
            // desktop, and every other combination gets Dark.
            if (Device.OS == TargetPlatform.iOS || Device.OS == TargetPlatform.Windows && Device.Idiom == TargetIdiom.Desktop)
                return new LightTheme();
            return new DarkTheme();
        }

        internal static ImageSource AcquirePlatformImageSource(string name) {
            return ResourceFileImageSource.Create(name);
        }
    }
}
