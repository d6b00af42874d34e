#pragma warning disable 1591

namespace ZalmeLin.Droid {
	
	
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		public static void UpdateIdValues() {
			global::Xamarin.Forms.Platform.Resource.String.ApplicationName = global::ZalmeLin.Droid.Resource.String.ApplicationName;
			global::Xamarin.Forms.Platform.Resource.String.Hello = global::ZalmeLin.Droid.Resource.String.Hello;
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

            private Attribute()
            {
            }
		}
		
		public partial class Drawable {
			
			public const int icon = 2130837504;
			
			public const int icon_description = 2130837505;
			
			public const int icon_left_right = 2130837506;
			
			public const int icon_menu = 2130837507;
			
			public const int icon_search = 2130837508;
			
			public const int icon_setup = 2130837509;
			
			public const int icon_splash = 2130837510;
			
			public const int list_selector_pressed = 2130837511;
			
			public const int Splash90 = 2130837512;
			
			public const int SplashScreen = 2130837513;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			public const int imageView1 = 2131099648;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int Main = 2130903040;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f040001
			public const int ApplicationName = 2130968577;
			
			// aapt resource value: 0x7f040000
			public const int Hello = 2130968576;
			
			// aapt resource value: 0x7f040003
			public const int app_name = 2130968579;
			
			// aapt resource value: 0x7f040002
			public const int hello = 2130968578;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			public const int MyActionBarTitleText = 2131034116;
			
			public const int SkyActionBar = 2131034115;
			
			public const int SkyListView = 2131034117;
			
			public const int SkyTheme = 2131034112;
			
			public const int Theme_Splash = 2131034113;
			
			public const int Theme_Splash90 = 2131034114;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
