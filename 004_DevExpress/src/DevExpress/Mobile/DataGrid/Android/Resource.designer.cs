#pragma warning disable 1591

namespace DevExpress.Mobile.DataGrid.Android {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f070000
			public static int black = 2130968576;
			
			// aapt resource value: 0x7f070001
			public static int blue = 2130968577;
			
			// aapt resource value: 0x7f070004
			public static int gray = 2130968580;
			
			// aapt resource value: 0x7f070003
			public static int green = 2130968579;
			
			// aapt resource value: 0x7f070002
			public static int red = 2130968578;
			
			// aapt resource value: 0x7f070005
			public static int theme_dark_segmented_radio_button_text = 2130968581;
			
			// aapt resource value: 0x7f070006
			public static int theme_default_segmented_radio_button_text = 2130968582;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public static int segment_grey = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int segment_grey_focus = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int segment_grey_press = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int segment_left_off = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int segment_left_off_pressed = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int segment_left_on = 2130837509;
			
			// aapt resource value: 0x7f020006
			public static int segment_middle_off = 2130837510;
			
			// aapt resource value: 0x7f020007
			public static int segment_middle_off_pressed = 2130837511;
			
			// aapt resource value: 0x7f020008
			public static int segment_middle_on = 2130837512;
			
			// aapt resource value: 0x7f020009
			public static int segment_off = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public static int segment_off_pressed = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public static int segment_on = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public static int segment_radio_grey_left = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public static int segment_radio_grey_left_focus = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public static int segment_radio_grey_left_press = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public static int segment_radio_grey_middle = 2130837519;
			
			// aapt resource value: 0x7f020010
			public static int segment_radio_grey_middle_focus = 2130837520;
			
			// aapt resource value: 0x7f020011
			public static int segment_radio_grey_middle_press = 2130837521;
			
			// aapt resource value: 0x7f020012
			public static int segment_radio_grey_right = 2130837522;
			
			// aapt resource value: 0x7f020013
			public static int segment_radio_grey_right_focus = 2130837523;
			
			// aapt resource value: 0x7f020014
			public static int segment_radio_grey_right_press = 2130837524;
			
			// aapt resource value: 0x7f020015
			public static int segment_radio_white_left = 2130837525;
			
			// aapt resource value: 0x7f020016
			public static int segment_radio_white_left_focus = 2130837526;
			
			// aapt resource value: 0x7f020017
			public static int segment_radio_white_left_press = 2130837527;
			
			// aapt resource value: 0x7f020018
			public static int segment_radio_white_middle = 2130837528;
			
			// aapt resource value: 0x7f020019
			public static int segment_radio_white_middle_focus = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public static int segment_radio_white_middle_press = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public static int segment_radio_white_right = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public static int segment_radio_white_right_focus = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public static int segment_radio_white_right_press = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public static int segment_right_off = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public static int segment_right_off_pressed = 2130837535;
			
			// aapt resource value: 0x7f020020
			public static int segment_right_on = 2130837536;
			
			// aapt resource value: 0x7f020021
			public static int segment_white = 2130837537;
			
			// aapt resource value: 0x7f020022
			public static int segment_white_focus = 2130837538;
			
			// aapt resource value: 0x7f020023
			public static int segment_white_press = 2130837539;
			
			// aapt resource value: 0x7f020024
			public static int theme_dark_segment_button = 2130837540;
			
			// aapt resource value: 0x7f020025
			public static int theme_dark_segment_radio_left = 2130837541;
			
			// aapt resource value: 0x7f020026
			public static int theme_dark_segment_radio_middle = 2130837542;
			
			// aapt resource value: 0x7f020027
			public static int theme_dark_segment_radio_right = 2130837543;
			
			// aapt resource value: 0x7f020028
			public static int theme_default_segment_button = 2130837544;
			
			// aapt resource value: 0x7f020029
			public static int theme_default_segment_radio_left = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public static int theme_default_segment_radio_middle = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public static int theme_default_segment_radio_right = 2130837547;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f050001
			public static int leftBar = 2131034113;
			
			// aapt resource value: 0x7f050002
			public static int rightBar = 2131034114;
			
			// aapt resource value: 0x7f050000
			public static int swipetorefreshbar = 2131034112;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f040000
			public static int library_name = 2130903040;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f080005
			public static int DarkPopupMenu = 2131099653;
			
			// aapt resource value: 0x7f080007
			public static int DarkPopupMenuTextAppearanceLarge = 2131099655;
			
			// aapt resource value: 0x7f080006
			public static int DarkPopupMenuTextAppearanceSmall = 2131099654;
			
			// aapt resource value: 0x7f080004
			public static int GridThemeDark = 2131099652;
			
			// aapt resource value: 0x7f080000
			public static int GridThemeLight = 2131099648;
			
			// aapt resource value: 0x7f080001
			public static int LightPopupMenu = 2131099649;
			
			// aapt resource value: 0x7f080003
			public static int LightPopupMenuTextAppearanceLarge = 2131099651;
			
			// aapt resource value: 0x7f080002
			public static int LightPopupMenuTextAppearanceSmall = 2131099650;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
