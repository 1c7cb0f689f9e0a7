#pragma warning disable 1591

namespace mFAP.Droid {
	
	
	/// <summary>AUTO-GENERATED Resource Designer class. Do not modify.</summary>
	public partial class Resource {
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f070000
			public const int arrowleft_24 = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int arrowleft_24_white = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int arrowright_24 = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int arrowright_24_white = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int barcodescan_24 = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int barcodescan_24_white = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int camera = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int camera_white = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int check = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int check_checked = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int check_checked_red = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int check_checked_white = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int check_none = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int check_none_white = 2131165197;
			
			// aapt resource value: 0x7f07000e
			public const int check_pending_gray = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int check_pending_green = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int check_pending_red = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int check_value = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int check_value_white = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int check_white = 2131165203;
			
			// aapt resource value: 0x7f070014
			public const int check_working = 2131165204;
			
			// aapt resource value: 0x7f070015
			public const int check_working_white = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int close = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int close_white = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int cxsyncconnectionok = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int database = 2131165209;
			
			// aapt resource value: 0x7f07001a
			public const int database_import = 2131165210;
			
			// aapt resource value: 0x7f07001b
			public const int delete = 2131165211;
			
			// aapt resource value: 0x7f07001c
			public const int delete_white = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int detail = 2131165213;
			
			// aapt resource value: 0x7f07001e
			public const int document = 2131165214;
			
			// aapt resource value: 0x7f07001f
			public const int document_white = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int dots_horizontal_24 = 2131165216;
			
			// aapt resource value: 0x7f070021
			public const int dots_horizontal_24_white = 2131165217;
			
			// aapt resource value: 0x7f070022
			public const int firstpage = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int firstpage_white = 2131165219;
			
			// aapt resource value: 0x7f070024
			public const int flashlight = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int flashlight_white = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int help = 2131165222;
			
			// aapt resource value: 0x7f070027
			public const int item = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int item_30 = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int item_30_white = 2131165225;
			
			// aapt resource value: 0x7f07002a
			public const int item_32 = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int item_32_white = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int item_34 = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int item_34_white = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int item_36 = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int item_36_white = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int item_38 = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int item_38_white = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int item_40 = 2131165234;
			
			// aapt resource value: 0x7f070033
			public const int item_40_white = 2131165235;
			
			// aapt resource value: 0x7f070034
			public const int item_42 = 2131165236;
			
			// aapt resource value: 0x7f070035
			public const int item_42_white = 2131165237;
			
			// aapt resource value: 0x7f070036
			public const int item_44 = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int item_44_white = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int item_46 = 2131165240;
			
			// aapt resource value: 0x7f070039
			public const int item_46_white = 2131165241;
			
			// aapt resource value: 0x7f07003a
			public const int item_48 = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int item_48_white = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public const int item_50 = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int item_50_white = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int item_52 = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int item_52_white = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int item_54 = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int item_54_white = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int item_56 = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int item_56_white = 2131165251;
			
			// aapt resource value: 0x7f070044
			public const int item_58 = 2131165252;
			
			// aapt resource value: 0x7f070045
			public const int item_58_white = 2131165253;
			
			// aapt resource value: 0x7f070046
			public const int item_60 = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int item_60_white = 2131165255;
			
			// aapt resource value: 0x7f070048
			public const int item_62 = 2131165256;
			
			// aapt resource value: 0x7f070049
			public const int item_62_white = 2131165257;
			
			// aapt resource value: 0x7f07004a
			public const int item_64 = 2131165258;
			
			// aapt resource value: 0x7f07004b
			public const int item_64_white = 2131165259;
			
			// aapt resource value: 0x7f07004c
			public const int item_66 = 2131165260;
			
			// aapt resource value: 0x7f07004d
			public const int item_66_white = 2131165261;
			
			// aapt resource value: 0x7f07004e
			public const int item_68 = 2131165262;
			
			// aapt resource value: 0x7f07004f
			public const int item_68_white = 2131165263;
			
			// aapt resource value: 0x7f070050
			public const int item_70 = 2131165264;
			
			// aapt resource value: 0x7f070051
			public const int item_70_white = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int item_72 = 2131165266;
			
			// aapt resource value: 0x7f070053
			public const int item_72_white = 2131165267;
			
			// aapt resource value: 0x7f070054
			public const int item_74 = 2131165268;
			
			// aapt resource value: 0x7f070055
			public const int item_74_white = 2131165269;
			
			// aapt resource value: 0x7f070056
			public const int item_box = 2131165270;
			
			// aapt resource value: 0x7f070057
			public const int item_box_white = 2131165271;
			
			// aapt resource value: 0x7f070058
			public const int item_consumable = 2131165272;
			
			// aapt resource value: 0x7f070059
			public const int item_consumable_white = 2131165273;
			
			// aapt resource value: 0x7f07005a
			public const int item_fahrzeug = 2131165274;
			
			// aapt resource value: 0x7f07005b
			public const int item_fahrzeug_white = 2131165275;
			
			// aapt resource value: 0x7f07005c
			public const int item_gebaude = 2131165276;
			
			// aapt resource value: 0x7f07005d
			public const int item_gebaude_white = 2131165277;
			
			// aapt resource value: 0x7f07005e
			public const int item_stk = 2131165278;
			
			// aapt resource value: 0x7f07005f
			public const int item_stk_white = 2131165279;
			
			// aapt resource value: 0x7f070060
			public const int login = 2131165280;
			
			// aapt resource value: 0x7f070061
			public const int logout = 2131165281;
			
			// aapt resource value: 0x7f070062
			public const int magnify_24 = 2131165282;
			
			// aapt resource value: 0x7f070063
			public const int magnify_24_white = 2131165283;
			
			// aapt resource value: 0x7f070064
			public const int mandant = 2131165284;
			
			// aapt resource value: 0x7f070065
			public const int mandant_white = 2131165285;
			
			// aapt resource value: 0x7f070066
			public const int material = 2131165286;
			
			// aapt resource value: 0x7f070067
			public const int mfaplogo = 2131165287;
			
			// aapt resource value: 0x7f070068
			public const int mfaplogo_dark = 2131165288;
			
			// aapt resource value: 0x7f070069
			public const int no_item = 2131165289;
			
			// aapt resource value: 0x7f07006a
			public const int pencil = 2131165290;
			
			// aapt resource value: 0x7f07006b
			public const int pencil_24 = 2131165291;
			
			// aapt resource value: 0x7f07006c
			public const int pencil_24_gray = 2131165292;
			
			// aapt resource value: 0x7f07006d
			public const int pencil_24_white = 2131165293;
			
			// aapt resource value: 0x7f07006e
			public const int pencil_white = 2131165294;
			
			// aapt resource value: 0x7f07006f
			public const int person = 2131165295;
			
			// aapt resource value: 0x7f070070
			public const int personicon = 2131165296;
			
			// aapt resource value: 0x7f070071
			public const int personicon_white = 2131165297;
			
			// aapt resource value: 0x7f070072
			public const int play = 2131165298;
			
			// aapt resource value: 0x7f070073
			public const int plus = 2131165299;
			
			// aapt resource value: 0x7f070074
			public const int qrcodescan = 2131165300;
			
			// aapt resource value: 0x7f070075
			public const int qrcodescan_white = 2131165301;
			
			// aapt resource value: 0x7f070076
			public const int read = 2131165302;
			
			// aapt resource value: 0x7f070077
			public const int read_white = 2131165303;
			
			// aapt resource value: 0x7f070078
			public const int refresh = 2131165304;
			
			// aapt resource value: 0x7f070079
			public const int refresh_white = 2131165305;
			
			// aapt resource value: 0x7f07007a
			public const int root = 2131165306;
			
			// aapt resource value: 0x7f07007b
			public const int root_white = 2131165307;
			
			// aapt resource value: 0x7f07007c
			public const int synclogo = 2131165308;
			
			// aapt resource value: 0x7f07007d
			public const int syncnotification = 2131165309;
			
			// aapt resource value: 0x7f07007e
			public const int twofa = 2131165310;
			
			// aapt resource value: 0x7f07007f
			public const int wartungsplan = 2131165311;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f0f0000
			public const int CxSyncIsRunningInBG = 2131689472;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f110000
			public const int file_paths = 2131820544;
			
			// aapt resource value: 0x7f110001
			public const int image_share_filepaths = 2131820545;
			
			// aapt resource value: 0x7f110002
			public const int standalone_badge = 2131820546;
			
			// aapt resource value: 0x7f110003
			public const int standalone_badge_gravity_bottom_end = 2131820547;
			
			// aapt resource value: 0x7f110004
			public const int standalone_badge_gravity_bottom_start = 2131820548;
			
			// aapt resource value: 0x7f110005
			public const int standalone_badge_gravity_top_start = 2131820549;
			
			// aapt resource value: 0x7f110006
			public const int standalone_badge_offset = 2131820550;
			
			// aapt resource value: 0x7f110007
			public const int xamarin_essentials_fileprovider_file_paths = 2131820551;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
