/*
 * Hosts the Xamarin.Forms app on Android. OnCreate initializes DevExpress and Forms, fixes
 * non-phone devices to landscape, and sets up the plot renderer and the shared FileUtils and
 * SkyFileUtils statics before loading App. It implements IScreenOn by toggling the window's
 * keep-screen-on flag. On the app's main page, the Back key must be pressed twice to exit.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using ZalmeLin.Common;
using OxyPlot.Xamarin.Forms.Platform.Android;

namespace ZalmeLin.Droid
{
    [Activity(Label = "倚天财经", Icon = "@drawable/icon", Theme = "@style/SkyTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity, IScreenOn
    {
        /// <summary>
        /// Time of the last Back press that showed the exit hint; null until the first such press.
        /// </summary>
        DateTime? lastBackKeyDownTime = null;
        App app;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            DevExpress.Mobile.Forms.Init();

            // If Forms cannot initialize, the activity closes at once and no app is loaded.
            try
            {
                global::Xamarin.Forms.Forms.Init(this, bundle);
            }
            catch (Exception)
            {
                this.Finish();
                return;
            }
            if(Device.Idiom!=TargetIdiom.Phone)
                this.RequestedOrientation=ScreenOrientation.Landscape;

            PlotViewRenderer.Init();

            SkyFileUtils.am = this.Assets;
            FileUtils.screen = this;
            FileUtils.formula = new ZalmeLin.Common.FormulaEngine();
            InterfaceInitor.InitInterface();
            
            LoadApplication(app = new App());
        }
        /// <summary>
        /// 判断是否是手机或平板设备
        /// </summary>
        private bool isPhone
        {
            get
            {
                global::Android.Util.DisplayMetrics dm = this.Resources.DisplayMetrics;
                float x = ((float)this.WindowManager.DefaultDisplay.Width / dm.Xdpi);
                float y = ((float)this.WindowManager.DefaultDisplay.Height / dm.Ydpi);
                float screenInches = (float)Math.Sqrt((double)(x * x) + (double)(y * y));
                return screenInches < 7; // 7英寸以上为平板，7英寸以下使用手机页面
            }
        }
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (app.OnMainPage() && keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                // Example: a press at second 0 shows the hint and stores that time. A second press
                // at second 2 finishes the activity, while one at second 4 is more than three
                // seconds later and shows the hint again.
                if (!lastBackKeyDownTime.HasValue || (DateTime.Now - lastBackKeyDownTime.Value) > new TimeSpan(0, 0, 3))
                {
                    Toast.MakeText(ApplicationContext, "再按一次退出程序", ToastLength.Short).Show();
                    lastBackKeyDownTime = DateTime.Now;
                }
                else
                    this.Finish();
                // Returning true consumes the Back key so the base activity does not also handle
                // it.
                return true;
            }
            else
                return base.OnKeyDown(keyCode, e);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // After normal teardown the whole process is killed, so static state such as FileUtils
            // does not carry over to a later launch.
            Process.KillProcess(Process.MyPid());
        }
        public void KeepScreenOn(bool bOn)
        {
            this.Window.DecorView.KeepScreenOn = bOn;
        }
        public bool IsKeepScreenOn()
        {
            return this.Window.DecorView.KeepScreenOn;
        }
    }
}
