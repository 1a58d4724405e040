using System;

namespace Selbevio
{
	/// <summary>
	/// Identifier table that aapt generates from the project's resource files. Each constant is the
	/// 32-bit id that the packaged resource table assigns to one resource. The id is laid out as
	/// 0xPPTTEEEE: PP is the package (0x7f for the app's own resources), TT is the resource type,
	/// and EEEE is the entry index within that type. For example, 0x7f040000 = 0x7f &lt;&lt; 24
	/// (2130706432) + 0x04 &lt;&lt; 16 (262144) + 0 = 2130968576. The values only work against the
	/// resource table built in the same pass. A hand-edited or stale value resolves to another
	/// resource of the same type, or to none, and the lookup then fails at runtime.
	/// </summary>
	public class Resource
	{

		/// <summary>
		/// Members are only const ints on nested classes, so no instance of this type is ever
		/// needed.
		/// </summary>
		public Resource ()
		{
		}
		
		/// <summary>
		/// Animation resources, type byte 0x04. Pass these to the platform's animation loaders or
		/// to activity transition overrides. Because they are const, each value is copied into the
		/// calling code at compile time. Callers in other assemblies must be rebuilt when the ids
		/// are regenerated.
		/// </summary>
		public class Animation
		{
			// aapt resource value: 0x7f040000
			public const int activity_slide_down = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int activity_slide_up = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int noop = 2130968578;
			
			// aapt resource value: 0x7f04000a
			public const int push_down_in = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int push_up_out = 2130968587;
			
			// aapt resource value: 0x7f040003
			public const int rotate_center_infinite = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int slide_in_left = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int slide_in_right = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int slide_in_up = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int slide_out_down = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int slide_out_left = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int slide_out_right = 2130968585;
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Animation ()
			{
			}
		}
		
		/// <summary>
		/// Attribute resources. The shown code declares none, so no custom view attributes are
		/// looked up through this class.
		/// </summary>
		public class Attribute
		{
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Attribute ()
			{
			}
		}
		
		/// <summary>
		/// Colour resources, type byte 0x07f06 prefix (type 0x06). Entries are sorted by name, not
		/// by id, so neighbours in the list need not be neighbours in value. For example,
		/// activity_background is entry 0x0c but is listed before disabled_text at entry 0x03. An
		/// id must be resolved through the platform resources to get the actual colour; the number
		/// itself is not a colour value.
		/// </summary>
		public class Color
		{
			
			// aapt resource value: 0x7f06000c
			public const int activity_background = 2131099660;
			
			// aapt resource value: 0x7f060003
			public const int disabled_text = 2131099651;
			
			// aapt resource value: 0x7f060006
			public const int empty_primary_color = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int empty_secondary_color = 2131099655;
			
			// aapt resource value: 0x7f060014
			public const int explicit_list_enable_color = 2131099668;
			
			// aapt resource value: 0x7f060000
			public const int focused = 2131099648;
			
			// aapt resource value: 0x7f060012
			public const int grey_button_text_disabled = 2131099666;
			
			// aapt resource value: 0x7f060011
			public const int grey_button_text_enabled = 2131099665;
			
			// aapt resource value: 0x7f060004
			public const int hint_text = 2131099652;
			
			// aapt resource value: 0x7f06000d
			public const int intro_dark_background = 2131099661;
			
			// aapt resource value: 0x7f06000f
			public const int intro_text_dark = 2131099663;
			
			// aapt resource value: 0x7f060010
			public const int intro_text_light = 2131099664;
			
			// aapt resource value: 0x7f060005
			public const int loading_text = 2131099653;
			
			// aapt resource value: 0x7f06000b
			public const int oi_background = 2131099659;
			
			// aapt resource value: 0x7f060015
			public const int player_primary_list_enable_color = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int primary_list_enable_color = 2131099670;
			
			// aapt resource value: 0x7f06000a
			public const int selbevio_background = 2131099658;
			
			// aapt resource value: 0x7f060013
			public const int review_link_color = 2131099667;
			
			// aapt resource value: 0x7f060017
			public const int secondary_list_enable_color = 2131099671;
			
			// aapt resource value: 0x7f060001
			public const int selected = 2131099649;
			
			// aapt resource value: 0x7f06000e
			public const int signup_table_background = 2131099662;
			
			// aapt resource value: 0x7f060018
			public const int tertiary_list_enable_color = 2131099672;
			
			// aapt resource value: 0x7f060002
			public const int transparent = 2131099650;
			
			// aapt resource value: 0x7f060008
			public const int user_text_focused = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int user_text_unfocused = 2131099657;
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Color ()
			{
			}
		}
		
		/// <summary>
		/// Dimension resources, type 0x07. Each value identifies a size and is not itself a size.
		/// Resolve it through the platform resources, which apply the device density: for example,
		/// a pixel-size lookup turns a dp dimension into whole pixels for the current screen.
		/// </summary>
		public class Dimension
		{
			
			// aapt resource value: 0x7f070002
			public const int context_menu_header_icon = 2131165186;
			
			// aapt resource value: 0x7f07000c
			public const int grid_item_height = 2131165196;
			
			// aapt resource value: 0x7f07000e
			public const int grid_item_padding = 2131165198;
			
			// aapt resource value: 0x7f07000d
			public const int grid_item_width = 2131165197;
			
			// aapt resource value: 0x7f070003
			public const int list_item_icon = 2131165187;
			
			// aapt resource value: 0x7f07000a
			public const int notification_large_icon_height = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int notification_large_icon_width = 2131165195;
			
			// aapt resource value: 0x7f070008
			public const int player_controls_padding = 2131165192;
			
			// aapt resource value: 0x7f070006
			public const int player_details_text_size = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int player_seek_padding = 2131165191;
			
			// aapt resource value: 0x7f070009
			public const int player_skip_margin = 2131165193;
			
			// aapt resource value: 0x7f070001
			public const int player_widget_album_art = 2131165185;
			
			// aapt resource value: 0x7f070000
			public const int player_widget_margin = 2131165184;
			
			// aapt resource value: 0x7f070005
			public const int springboard_marginBottom = 2131165189;
			
			// aapt resource value: 0x7f070004
			public const int springboard_marginTop = 2131165188;

			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Dimension ()
			{
			}
		}
		
		/// <summary>
		/// Drawable resources, type 0x02, indices 0x00 through 0x95, that is 150 entries. Names
		/// sharing a prefix with _focused, _pressed or _disabled suffixes are separate resources.
		/// The shown code ties them together only by name.
		/// </summary>
		public class Drawable
		{
			
			// aapt resource value: 0x7f020096
			public const int R_logo_192_red = 2130837654;
			
			// aapt resource value: 0x7f020000
			public const int action_button_check = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int action_button_plus = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int action_button_synced = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int action_button_syncing = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int album_shadow = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int avatar_shadow = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int blue_button = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int borderless_button = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int borderless_button_focused = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int borderless_button_pressed = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int capsule_button_blue = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int capsule_button_blue_disabled = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int capsule_button_blue_focused = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int capsule_button_blue_pressed = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int capsule_button_grey = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int capsule_button_grey_disabled = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int capsule_button_grey_focused = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int capsule_button_grey_pressed = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int capsule_button_orange = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int capsule_button_orange_disabled = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int capsule_button_orange_focused = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int capsule_button_orange_pressed = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int grey_button = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int grey_button_text = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int home_activity_offline = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int home_activity_online = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int home_button_focused = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int home_button_pressed = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int home_collection_offline = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int home_collection_online = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int home_heavy_rotation_offline = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int home_heavy_rotation_online = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int home_history_offline = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int home_history_online = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int home_new_releases_offline = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int home_new_releases_online = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int home_playlists_offline = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int home_playlists_online = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int home_queue_offline = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int home_queue_online = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int home_recommended_offline = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int home_recommended_online = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int home_top_charts_offline = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int home_top_charts_online = 2130837547;
			
			// aapt resource value: 0x7f020097
			public const int icon_list_save = 2130837655;
			
			// aapt resource value: 0x7f02002c
			public const int intro_icon_1 = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int intro_icon_2 = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int intro_icon_3 = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int intro_oi_selbevio = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int intro_phone = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int intro_selbevio = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int intro_table = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int list_selector = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int list_selector_background_focus = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int list_selector_background_pressed = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int menu_home = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int menu_reload = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int menu_search = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int menu_settings = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int menu_sync = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int nav_bar_bg_offline = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int now_playing_icon = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int options_button = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int options_button_default = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int options_button_focused = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int options_button_pressed = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int orange_button = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int placeholder = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int player_bar_bg = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int player_collapse_button = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int player_expand_button = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int player_indeterminate_1 = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int player_indeterminate_2 = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int player_indeterminate_3 = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int player_indeterminate_4 = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int player_indeterminate_progress = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int player_list_selector = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int player_list_selector_background_focus = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int player_list_selector_background_pressed = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int player_next = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int player_next_button = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int player_next_button_disabled = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int player_next_button_focused = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int player_next_button_pressed = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int player_pause = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int player_pause_button = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int player_pause_button_disabled = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int player_pause_button_focused = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int player_pause_button_pressed = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int player_play = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int player_play_button = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int player_play_button_disabled = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int player_play_button_focused = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int player_play_button_pressed = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int player_prev = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int player_prev_button = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int player_prev_button_disabled = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int player_prev_button_focused = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int player_prev_button_pressed = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int player_progress_filled = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int player_progress_secondary_filled = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int player_progress_thumb = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int player_progress_unfilled = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int player_repeat_all = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int player_repeat_off = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int player_repeat_one = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int player_shuffle_off = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int player_shuffle_on = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int player_tracklist_button = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int progress_medium_white = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int rounded_corners_border = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int scope_select_arrow = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int search_input_icon = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int seekbar_indeterminate_progress = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int seekbar_progress = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int seekbar_progress_bg = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int seekbar_progress_secondary_bg = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int signup_envelope = 2130837620;
			
			// aapt resource value: 0x7f020098
			public const int source_menu_overflow = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int source_menu_undo = 2130837657;
			
			// aapt resource value: 0x7f020075
			public const int spinner = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int springboard_button = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int station_image = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int status_paused = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int status_play = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int status_sync = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int sync_progress = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int sync_progress_bg = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int sync_progress_filled = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int synced_icon = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int text_cursor = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int text_input = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int theme_oi_launch_image = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int theme_oi_launcher_icon = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int theme_oi_nav_bar_background = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int theme_oi_nav_bar_bg_online = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int theme_oi_nav_bar_logo = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int theme_oi_nav_bar_logo_offline = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int theme_oi_nav_bar_logo_online = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int theme_oi_player_widget_preview = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int theme_oi_splash = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int theme_selbevio_launch_image = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int theme_selbevio_launcher_icon = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int theme_selbevio_nav_bar_background = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int theme_selbevio_nav_bar_bg_online = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int theme_selbevio_nav_bar_logo = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int theme_selbevio_nav_bar_logo_offline = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int theme_selbevio_nav_bar_logo_online = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int theme_selbevio_player_widget_preview = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int theme_selbevio_splash = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int user_rounded_rect = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int warning_icon = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int widget_bkg = 2130837653;
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Drawable ()
			{
			}
		}
		
		/// <summary>
		/// View and menu-item ids, type 0x0c. An id is unique only as a number. The same id can
		/// occur in several layouts, so a lookup returns the view from whichever hierarchy it is
		/// run against. A lookup returns nothing when that hierarchy lacks the id. Some names here
		/// also appear in other classes, such as loading, header or station_image. Those are
		/// different resources with different type bytes, so a constant from the wrong nested class
		/// resolves to an unrelated id.
		/// </summary>
		public class Id
		{
			
			// aapt resource value: 0x7f0c00cf
			public const int ArtistName = 2131493071;
			
			// aapt resource value: 0x7f0c00d0
			public const int ArtistText = 2131493072;
			
			// aapt resource value: 0x7f0c0016
			public const int Intro_SubscriptionExtraInfoText = 2131492886;
			
			// aapt resource value: 0x7f0c0017
			public const int Intro_TrySelbevioButton = 2131492887;
			
			// aapt resource value: 0x7f0c0019
			public const int Intro_icon_1 = 2131492889;
			
			// aapt resource value: 0x7f0c001b
			public const int Intro_icon_2 = 2131492891;
			
			// aapt resource value: 0x7f0c001d
			public const int Intro_icon_3 = 2131492893;
			
			// aapt resource value: 0x7f0c001a
			public const int Intro_list_title_1 = 2131492890;
			
			// aapt resource value: 0x7f0c001c
			public const int Intro_list_title_2 = 2131492892;
			
			// aapt resource value: 0x7f0c001e
			public const int Intro_list_title_3 = 2131492894;
			
			// aapt resource value: 0x7f0c0052
			public const int OAuth_AllowButton = 2131492946;
			
			// aapt resource value: 0x7f0c0051
			public const int OAuth_DenyButton = 2131492945;
			
			// aapt resource value: 0x7f0c0049
			public const int OAuth_Flipper = 2131492937;
			
			// aapt resource value: 0x7f0c004e
			public const int OAuth_OnlyAllow = 2131492942;
			
			// aapt resource value: 0x7f0c0050
			public const int OAuth_RevokeText = 2131492944;
			
			// aapt resource value: 0x7f0c004c
			public const int OAuth_SignedInAs = 2131492940;
			
			// aapt resource value: 0x7f0c004d
			public const int OAuth_SignedInAsName = 2131492941;
			
			// aapt resource value: 0x7f0c004b
			public const int OAuth_TitleWarning = 2131492939;
			
			// aapt resource value: 0x7f0c004a
			public const int OAuth_WarningIcon = 2131492938;
			
			// aapt resource value: 0x7f0c004f
			public const int OAuth_WarningIconHidden = 2131492943;
			
			// aapt resource value: 0x7f0c0089
			public const int SignIn_Button = 2131493001;
			
			// aapt resource value: 0x7f0c0087
			public const int SignIn_Email = 2131492999;
			
			// aapt resource value: 0x7f0c0088
			public const int SignIn_Password = 2131493000;
			
			// aapt resource value: 0x7f0c008a
			public const int SignIn_ProgressIndicator = 2131493002;
			
			// aapt resource value: 0x7f0c009a
			public const int SignUpRegistration_BirthdateButton = 2131493018;
			
			// aapt resource value: 0x7f0c0096
			public const int SignUpRegistration_Confirm = 2131493014;
			
			// aapt resource value: 0x7f0c009f
			public const int SignUpRegistration_FinePrintWebView = 2131493023;
			
			// aapt resource value: 0x7f0c0093
			public const int SignUpRegistration_FirstName = 2131493011;
			
			// aapt resource value: 0x7f0c0092
			public const int SignUpRegistration_Flipper = 2131493010;
			
			// aapt resource value: 0x7f0c0099
			public const int SignUpRegistration_GenderButton = 2131493017;
			
			// aapt resource value: 0x7f0c009d
			public const int SignUpRegistration_GiftCardRadioButton = 2131493021;
			
			// aapt resource value: 0x7f0c0094
			public const int SignUpRegistration_LastName = 2131493012;
			
			// aapt resource value: 0x7f0c0097
			public const int SignUpRegistration_Location = 2131493015;
			
			// aapt resource value: 0x7f0c0095
			public const int SignUpRegistration_Password = 2131493013;
			
			// aapt resource value: 0x7f0c009e
			public const int SignUpRegistration_SaveButton = 2131493022;
			
			// aapt resource value: 0x7f0c009b
			public const int SignUpRegistration_SyrafenRadioGroup = 2131493019;
			
			// aapt resource value: 0x7f0c009c
			public const int SignUpRegistration_TryFreeRadioButton = 2131493020;
			
			// aapt resource value: 0x7f0c0098
			public const int SignUpRegistration_Username = 2131493016;
			
			// aapt resource value: 0x7f0c0090
			public const int SignUp_DoneButton = 2131493008;
			
			// aapt resource value: 0x7f0c0091
			public const int SignUp_EditEmailButton = 2131493009;
			
			// aapt resource value: 0x7f0c008c
			public const int SignUp_Email = 2131493004;
			
			// aapt resource value: 0x7f0c008f
			public const int SignUp_EmailDescr = 2131493007;
			
			// aapt resource value: 0x7f0c008b
			public const int SignUp_Flipper = 2131493003;
			
			// aapt resource value: 0x7f0c008e
			public const int SignUp_ProgressIndicator = 2131493006;
			
			// aapt resource value: 0x7f0c008d
			public const int SignUp_VerifyButton = 2131493005;
			
			// aapt resource value: 0x7f0c00d1
			public const int TrackText = 2131493073;
			
			// aapt resource value: 0x7f0c00d2
			public const int TrackTitle = 2131493074;
			
			// aapt resource value: 0x7f0c00b9
			public const int WebAlertView_Flipper = 2131493049;
			
			// aapt resource value: 0x7f0c00ba
			public const int WebAlertView_Webview = 2131493050;
			
			// aapt resource value: 0x7f0c00d3
			public const int WidgetContent = 2131493075;
			
			// aapt resource value: 0x7f0c006c
			public const int Widget_Artwork = 2131492972;
			
			// aapt resource value: 0x7f0c0069
			public const int Widget_Controls = 2131492969;
			
			// aapt resource value: 0x7f0c006d
			public const int Widget_Info = 2131492973;
			
			// aapt resource value: 0x7f0c00ae
			public const int Widget_Logo = 2131493038;
			
			// aapt resource value: 0x7f0c006b
			public const int Widget_PlayPauseButton = 2131492971;
			
			// aapt resource value: 0x7f0c006a
			public const int Widget_SkipNextButton = 2131492970;
			
			// aapt resource value: 0x7f0c0071
			public const int account_email = 2131492977;
			
			// aapt resource value: 0x7f0c006f
			public const int account_type = 2131492975;
			
			// aapt resource value: 0x7f0c0070
			public const int account_type_subtitle = 2131492976;
			
			// aapt resource value: 0x7f0c0036
			public const int action_button = 2131492918;
			
			// aapt resource value: 0x7f0c00a4
			public const int activity_item = 2131493028;
			
			// aapt resource value: 0x7f0c007d
			public const int auto_sync_item_title = 2131492989;
			
			// aapt resource value: 0x7f0c00bb
			public const int auto_sync_option_always = 2131493051;
			
			// aapt resource value: 0x7f0c00bd
			public const int auto_sync_option_never = 2131493053;
			
			// aapt resource value: 0x7f0c00bc
			public const int auto_sync_option_wifi_only = 2131493052;
			
			// aapt resource value: 0x7f0c007f
			public const int auto_sync_options_button = 2131492991;
			
			// aapt resource value: 0x7f0c007e
			public const int auto_sync_status = 2131492990;
			
			// aapt resource value: 0x7f0c00a9
			public const int bottom_layout = 2131493033;
			
			// aapt resource value: 0x7f0c0068
			public const int collapse_player = 2131492968;
			
			// aapt resource value: 0x7f0c00a0
			public const int collection_item = 2131493024;
			
			// aapt resource value: 0x7f0c0086
			public const int company_address = 2131492998;
			
			// aapt resource value: 0x7f0c0077
			public const int connection_item_title = 2131492983;
			
			// aapt resource value: 0x7f0c0078
			public const int connection_status = 2131492984;
			
			// aapt resource value: 0x7f0c0054
			public const int controls_container = 2131492948;
			
			// aapt resource value: 0x7f0c0085
			public const int copyright_info = 2131492997;
			
			// aapt resource value: 0x7f0c00ac
			public const int currently_syncing = 2131493036;
			
			// aapt resource value: 0x7f0c00d4
			public const int deauthL = 2131493076;
			
			// aapt resource value: 0x7f0c0053
			public const int detail_container = 2131492947;
			
			// aapt resource value: 0x7f0c0018
			public const int dev_server_options = 2131492888;
			
			// aapt resource value: 0x7f0c00c0
			public const int elite_tools_add_gorilla = 2131493056;
			
			// aapt resource value: 0x7f0c00be
			public const int elite_tools_device_info = 2131493054;
			
			// aapt resource value: 0x7f0c00bf
			public const int elite_tools_dump_stuff = 2131493055;
			
			// aapt resource value: 0x7f0c00c5
			public const int elite_tools_kill_all = 2131493061;
			
			// aapt resource value: 0x7f0c00c3
			public const int elite_tools_kill_background = 2131493059;
			
			// aapt resource value: 0x7f0c00c4
			public const int elite_tools_kill_foreground = 2131493060;
			
			// aapt resource value: 0x7f0c00c1
			public const int elite_tools_play_13_gross_farts = 2131493057;
			
			// aapt resource value: 0x7f0c00c2
			public const int elite_tools_play_billy_madison = 2131493058;
			
			// aapt resource value: 0x7f0c001f
			public const int empty_primary = 2131492895;
			
			// aapt resource value: 0x7f0c0020
			public const int empty_secondary = 2131492896;
			
			// aapt resource value: 0x7f0c0021
			public const int error_primary = 2131492897;
			
			// aapt resource value: 0x7f0c000e
			public const int explicitmarker = 2131492878;
			
			// aapt resource value: 0x7f0c002c
			public const int follow_button = 2131492908;
			
			// aapt resource value: 0x7f0c0032
			public const int followers_layout = 2131492914;
			
			// aapt resource value: 0x7f0c0033
			public const int followers_text = 2131492915;
			
			// aapt resource value: 0x7f0c0034
			public const int following_layout = 2131492916;
			
			// aapt resource value: 0x7f0c0035
			public const int following_text = 2131492917;
			
			// aapt resource value: 0x7f0c002d
			public const int follows_text = 2131492909;
			
			// aapt resource value: 0x7f0c0001
			public const int footer = 2131492865;
			
			// aapt resource value: 0x7f0c0000
			public const int footer_parent = 2131492864;
			
			// aapt resource value: 0x7f0c0002
			public const int fragment_container = 2131492866;
			
			// aapt resource value: 0x7f0c0075
			public const int gift_card_button = 2131492981;
			
			// aapt resource value: 0x7f0c0076
			public const int gift_card_progress_indicator = 2131492982;
			
			// aapt resource value: 0x7f0c0023
			public const int go_online_button = 2131492899;
			
			// aapt resource value: 0x7f0c00af
			public const int header = 2131493039;
			
			// aapt resource value: 0x7f0c00d5
			public const int header_primary = 2131493077;
			
			// aapt resource value: 0x7f0c0011
			public const int header_scope_button = 2131492881;
			
			// aapt resource value: 0x7f0c00d6
			public const int header_secondary = 2131493078;
			
			// aapt resource value: 0x7f0c00a3
			public const int heavy_rotation_item = 2131493027;
			
			// aapt resource value: 0x7f0c0080
			public const int help_item_container = 2131492992;
			
			// aapt resource value: 0x7f0c00cc
			public const int high_quality_stream_option_always = 2131493068;
			
			// aapt resource value: 0x7f0c00ce
			public const int high_quality_stream_option_disabled = 2131493070;
			
			// aapt resource value: 0x7f0c00cd
			public const int high_quality_stream_option_wifi_only = 2131493069;
			
			// aapt resource value: 0x7f0c00a5
			public const int history_item = 2131493029;
			
			// aapt resource value: 0x7f0c00ab
			public const int icon = 2131493035;
			
			// aapt resource value: 0x7f0c0009
			public const int image = 2131492873;
			
			// aapt resource value: 0x7f0c0014
			public const int intro_phone_image = 2131492884;
			
			// aapt resource value: 0x7f0c0015
			public const int intro_title_description = 2131492885;
			
			// aapt resource value: 0x7f0c0012
			public const int intro_view = 2131492882;
			
			// aapt resource value: 0x7f0c002b
			public const int item_view = 2131492907;
			
			// aapt resource value: 0x7f0c0005
			public const int layout_flipper = 2131492869;
			
			// aapt resource value: 0x7f0c0008
			public const int list = 2131492872;
			
			// aapt resource value: 0x7f0c00b0
			public const int listFlipper = 2131493040;
			
			// aapt resource value: 0x7f0c00b1
			public const int listGrid = 2131493041;
			
			// aapt resource value: 0x7f0c0056
			public const int list_fragment = 2131492950;
			
			// aapt resource value: 0x7f0c0004
			public const int list_header = 2131492868;
			
			// aapt resource value: 0x7f0c0003
			public const int list_layout = 2131492867;
			
			// aapt resource value: 0x7f0c0007
			public const int list_progress = 2131492871;
			
			// aapt resource value: 0x7f0c0006
			public const int list_wrapper = 2131492870;
			
			// aapt resource value: 0x7f0c0028
			public const int load_station_text = 2131492904;
			
			// aapt resource value: 0x7f0c003a
			public const int loading = 2131492922;
			
			// aapt resource value: 0x7f0c000f
			public const int logo = 2131492879;
			
			// aapt resource value: 0x7f0c00c6
			public const int menuitem_home = 2131493062;
			
			// aapt resource value: 0x7f0c00cb
			public const int menuitem_reload = 2131493067;
			
			// aapt resource value: 0x7f0c00c7
			public const int menuitem_search = 2131493063;
			
			// aapt resource value: 0x7f0c00ca
			public const int menuitem_search_view = 2131493066;
			
			// aapt resource value: 0x7f0c00c8
			public const int menuitem_settings = 2131493064;
			
			// aapt resource value: 0x7f0c00c9
			public const int menuitem_sync = 2131493065;
			
			// aapt resource value: 0x7f0c003c
			public const int message = 2131492924;
			
			// aapt resource value: 0x7f0c0037
			public const int metadata_container = 2131492919;

			// aapt resource value: 0x7f0c0024
			public const int more_by_artist_button = 2131492900;
			
			// aapt resource value: 0x7f0c00a6
			public const int new_releases_item = 2131493030;
			
			// aapt resource value: 0x7f0c0042
			public const int notification_actions = 2131492930;
			
			// aapt resource value: 0x7f0c003e
			public const int notification_icon = 2131492926;
			
			// aapt resource value: 0x7f0c003f
			public const int notification_information = 2131492927;
			
			// aapt resource value: 0x7f0c003d
			public const int notification_layout = 2131492925;
			
			// aapt resource value: 0x7f0c0044
			public const int notification_next = 2131492932;
			
			// aapt resource value: 0x7f0c0041
			public const int notification_text = 2131492929;
			
			// aapt resource value: 0x7f0c0040
			public const int notification_title = 2131492928;
			
			// aapt resource value: 0x7f0c0043
			public const int notification_toggle = 2131492931;
			
			// aapt resource value: 0x7f0c0055
			public const int nowPlaying_Artwork = 2131492949;
			
			// aapt resource value: 0x7f0c0061
			public const int nowPlaying_CurrentTime = 2131492961;
			
			// aapt resource value: 0x7f0c0062
			public const int nowPlaying_RemainingTime = 2131492962;
			
			// aapt resource value: 0x7f0c0060
			public const int nowPlaying_nextButton = 2131492960;
			
			// aapt resource value: 0x7f0c005e
			public const int nowPlaying_playButton = 2131492958;
			
			// aapt resource value: 0x7f0c005d
			public const int nowPlaying_prevButton = 2131492957;
			
			// aapt resource value: 0x7f0c0045
			public const int now_playing_icon = 2131492933;
			
			// aapt resource value: 0x7f0c0048
			public const int now_playing_primary_text = 2131492936;
			
			// aapt resource value: 0x7f0c0047
			public const int now_playing_secondary_text = 2131492935;
			
			// aapt resource value: 0x7f0c0027
			public const int play_station_text = 2131492903;
			
			// aapt resource value: 0x7f0c005b
			public const int player_controls_container = 2131492955;
			
			// aapt resource value: 0x7f0c0046
			public const int player_expand_icon = 2131492934;
			
			// aapt resource value: 0x7f0c0057
			public const int player_footer = 2131492951;
			
			// aapt resource value: 0x7f0c00a1
			public const int playlists_item = 2131493025;
			
			// aapt resource value: 0x7f0c0030
			public const int playlists_layout = 2131492912;
			
			// aapt resource value: 0x7f0c0031
			public const int playlists_text = 2131492913;
			
			// aapt resource value: 0x7f0c000a
			public const int primary = 2131492874;
			
			// aapt resource value: 0x7f0c0038
			public const int primary_container = 2131492920;
			
			// aapt resource value: 0x7f0c0082
			public const int privacy_policy_item_container = 2131492994;
			
			// aapt resource value: 0x7f0c003b
			public const int progress = 2131492923;
			
			// aapt resource value: 0x7f0c0039
			public const int progress_bar = 2131492921;
			
			// aapt resource value: 0x7f0c00a2
			public const int queue_item = 2131493026;
			
			// aapt resource value: 0x7f0c00da
			public const int quit_deauthL = 2131493082;
			
			// aapt resource value: 0x7f0c00a8
			public const int recommended_item = 2131493032;
			
			// aapt resource value: 0x7f0c005c
			public const int repeat_mode = 2131492956;
			
			// aapt resource value: 0x7f0c0022
			public const int retry_button = 2131492898;
			
			// aapt resource value: 0x7f0c00b8
			public const int review_text = 2131493048;
			
			// aapt resource value: 0x7f0c000b
			public const int secondary = 2131492875;
			
			// aapt resource value: 0x7f0c0063
			public const int seek_bar = 2131492963;
			
			// aapt resource value: 0x7f0c0064
			public const int seek_bar_indeterminate = 2131492964;
			
			// aapt resource value: 0x7f0c006e
			public const int settings_container = 2131492974;
			
			// aapt resource value: 0x7f0c005f
			public const int shuffle = 2131492959;
			
			// aapt resource value: 0x7f0c0026
			public const int shuffle_image = 2131492902;
			
			// aapt resource value: 0x7f0c0025
			public const int shuffle_text = 2131492901;
			
			// aapt resource value: 0x7f0c0013
			public const int sign_in_button = 2131492883;
			
			// aapt resource value: 0x7f0c000c
			public const int songAndExplicitContainer = 2131492876;
			
			// aapt resource value: 0x7f0c0058
			public const int songinfo_primary_text = 2131492952;
			
			// aapt resource value: 0x7f0c0059
			public const int songinfo_secondary_text = 2131492953;
			
			// aapt resource value: 0x7f0c005a
			public const int songinfo_tertiary_text = 2131492954;
			
			// aapt resource value: 0x7f0c002e
			public const int songs_layout = 2131492910;
			
			// aapt resource value: 0x7f0c002f
			public const int songs_text = 2131492911;
			
			// aapt resource value: 0x7f0c00b3
			public const int source_scroller = 2131493043;
			
			// aapt resource value: 0x7f0c00b4
			public const int sources_container = 2131493044;
			
			// aapt resource value: 0x7f0c0029
			public const int station_image = 2131492905;
			
			// aapt resource value: 0x7f0c007a
			public const int stream_quality_item_title = 2131492986;
			
			// aapt resource value: 0x7f0c007b
			public const int stream_quality_status = 2131492987;
			
			// aapt resource value: 0x7f0c007c
			public const int streaming_options_button = 2131492988;
			
			// aapt resource value: 0x7f0c0083
			public const int submit_log_button = 2131492995;
			
			// aapt resource value: 0x7f0c0084
			public const int submit_log_progress_indicator = 2131492996;
			
			// aapt resource value: 0x7f0c0072
			public const int subscribe_button = 2131492978;
			
			// aapt resource value: 0x7f0c0073
			public const int subscribe_progress_indicator = 2131492979;
			
			// aapt resource value: 0x7f0c0074
			public const int subscription_fine_print = 2131492980;
			
			// aapt resource value: 0x7f0c00aa
			public const int sync_button = 2131493034;
			
			// aapt resource value: 0x7f0c00ad
			public const int sync_progress_bar = 2131493037;
			
			// aapt resource value: 0x7f0c0081
			public const int terms_of_service_item_container = 2131492993;
			
			// aapt resource value: 0x7f0c000d
			public const int tertiary = 2131492877;
			
			// aapt resource value: 0x7f0c0010
			public const int title = 2131492880;
			
			// aapt resource value: 0x7f0c0067
			public const int toggle_artwork = 2131492967;
			
			// aapt resource value: 0x7f0c0079
			public const int toggle_connection_button = 2131492985;
			
			// aapt resource value: 0x7f0c0066
			public const int toggle_detail = 2131492966;
			
			// aapt resource value: 0x7f0c0065
			public const int toggle_detail_container = 2131492965;
			
			// aapt resource value: 0x7f0c00a7
			public const int top_charts_item = 2131493031;
			
			// aapt resource value: 0x7f0c00b6
			public const int update_text = 2131493046;
			
			// aapt resource value: 0x7f0c00b5
			public const int user_icon = 2131493045;
			
			// aapt resource value: 0x7f0c00b2
			public const int user_icon_container = 2131493042;
			
			// aapt resource value: 0x7f0c002a
			public const int user_layout = 2131492906;
			
			// aapt resource value: 0x7f0c00b7
			public const int @when = 2131493047;

			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Id ()
			{
			}
		}
		
		/// <summary>
		/// Integer resources, type 0x08. grid_view_columns and grid_cards_to_load are ids:
		/// 2131230720 is the key for the column count, not the count. The real number comes from an
		/// integer lookup on the platform resources and may differ between resource qualifiers.
		/// </summary>
		public class Integer
		{
			
			// aapt resource value: 0x7f080002
			public const int HeavyRotationDays = 2131230722;
			
			// aapt resource value: 0x7f080001
			public const int grid_cards_to_load = 2131230721;
			
			// aapt resource value: 0x7f080000
			public const int grid_view_columns = 2131230720;
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Integer ()
			{
			}
		}
		
		/// <summary>
		/// Layout resources, type 0x03. The first entry checks out as 0x7f030000 = 2130706432 +
		/// 196608 = 2130903040. Inflating one of these yields the view tree whose child ids appear
		/// in Id.
		/// </summary>
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int action_bar_scope = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int fragments_layout = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int fragments_list = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int grid_list_item = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int header = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int heavy_rotation = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int intro_view = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int item_separator = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int list_empty = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int list_error = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int list_footer_more_by_artist = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int list_header_shuffle = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int list_header_station = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int list_header_user = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int list_item = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int list_loading = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int list_section_header = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int loading = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int new_releases = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int notification_view = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int now_playing_footer = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int oauth_authorization = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int player = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int player_artwork = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int player_controls = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int player_footer = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int player_list = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int player_list_item = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int player_source_list_header = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int player_widget_controls = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int settings = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int show_more_list_item = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int sign_in = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int sign_up = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int sign_up_registration = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int simple_list_item = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int source_list_header = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int springboard = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int sync_manager = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int sync_progress_notification = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int theme_oi_player_widget = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int theme_selbevio_player_widget = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int title_header_view = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int top_charts = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int update_item_add_to_collection = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int update_item_base = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int update_item_review = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int update_item_simple = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int web_alert_view = 2130903088;
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Layout ()
			{
			}
		}
		
		/// <summary>
		/// Menu resources, type 0x0b, for inflating option or context menus. Selection handlers
		/// receive item ids from Id, not these menu ids.
		/// </summary>
		public class Menu
		{
			
			// aapt resource value: 0x7f0b0000
			public const int auto_sync_options = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int elite_tools_menu = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int main = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int reload = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int stream_quality_options = 2131427332;
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Menu ()
			{
			}
		}
		
		/// <summary>
		/// String resources, type 0x09. Member names must be used exactly as written. Ids are
		/// ordered by entry index, so an entry added in the resource files renumbers every string
		/// after it. This is another reason code compiled against an older copy of these consts
		/// shows the wrong text rather than failing.
		/// </summary>
		public class String
		{
			
			// aapt resource value: 0x7f090063
			public const int Vernacular_P0_123012537done = 2131296355;
			
			// aapt resource value: 0x7f090064
			public const int Vernacular_P0_123012539s = 2131296356;
			
			// aapt resource value: 0x7f090067
			public const int Vernacular_P0_123012539sCollection = 2131296359;
			
			// aapt resource value: 0x7f09006a
			public const int Vernacular_P0_123012539sHeavyRotation = 2131296362;
			
			// aapt resource value: 0x7f09006d
			public const int Vernacular_P0_123012539sHistory = 2131296365;
			
			// aapt resource value: 0x7f090070
			public const int Vernacular_P0_123012539sPlaylists = 2131296368;
			
			// aapt resource value: 0x7f090073
			public const int Vernacular_P0_123012539sQueue = 2131296371;
			
			// aapt resource value: 0x7f090079
			public const int Vernacular_P0_123012539sRecentActivity = 2131296377;
			
			// aapt resource value: 0x7f090076
			public const int Vernacular_P0_123012539squeueisempty46 = 2131296374;
			
			// aapt resource value: 0x7f09008a
			public const int Vernacular_P0_1230125Follows = 2131296394;
			
			// aapt resource value: 0x7f09007e
			public const int Vernacular_P0_1230125album = 2131296382;
			
			// aapt resource value: 0x7f090080
			public const int Vernacular_P0_1230125dayago = 2131296384;
			
			// aapt resource value: 0x7f090082
			public const int Vernacular_P0_1230125dayofsubscriptioncreditremaining = 2131296386;
			
			// aapt resource value: 0x7f090084
			public const int Vernacular_P0_1230125doesn39thaveacollection46 = 2131296388;
			
			// aapt resource value: 0x7f090087
			public const int Vernacular_P0_1230125doesn39thaveanyplaylists46 = 2131296391;
			
			// aapt resource value: 0x7f09008b
			public const int Vernacular_P0_1230125followsyou = 2131296395;
			
			// aapt resource value: 0x7f09008c
			public const int Vernacular_P0_1230125hasn39tplayedanymusic46 = 2131296396;
			
			// aapt resource value: 0x7f09008f
			public const int Vernacular_P0_1230125hasnoactivity46 = 2131296399;
			
			// aapt resource value: 0x7f090092
			public const int Vernacular_P0_1230125hasnofollowers46 = 2131296402;
			
			// aapt resource value: 0x7f090095
			public const int Vernacular_P0_1230125hourago = 2131296405;
			
			// aapt resource value: 0x7f090097
			public const int Vernacular_P0_1230125isn39tfollowinganybody46 = 2131296407;
			
			// aapt resource value: 0x7f09009a
			public const int Vernacular_P0_1230125joined91product_name9346 = 2131296410;
			
			// aapt resource value: 0x7f09009b
			public const int Vernacular_P0_1230125minuteago = 2131296411;
			
			// aapt resource value: 0x7f09009d
			public const int Vernacular_P0_1230125monthago = 2131296413;
			
			// aapt resource value: 0x7f09009f
			public const int Vernacular_P0_1230125person = 2131296415;
			
			// aapt resource value: 0x7f0900a1
			public const int Vernacular_P0_1230125playlist = 2131296417;
			
			// aapt resource value: 0x7f0900a3
			public const int Vernacular_P0_1230125reviewedanalbum46 = 2131296419;
			
			// aapt resource value: 0x7f0900a4
			public const int Vernacular_P0_1230125reviewedanartist46 = 2131296420;
			
			// aapt resource value: 0x7f0900a5
			public const int Vernacular_P0_1230125reviewedaplaylist46 = 2131296421;
			
			// aapt resource value: 0x7f0900a6
			public const int Vernacular_P0_1230125reviewedasong46 = 2131296422;
			
			// aapt resource value: 0x7f0900a7
			public const int Vernacular_P0_1230125secondago = 2131296423;
			
			// aapt resource value: 0x7f0900a9
			public const int Vernacular_P0_1230125song = 2131296425;
			
			// aapt resource value: 0x7f0900ab
			public const int Vernacular_P0_1230125startedfollowing123112546 = 2131296427;
			
			// aapt resource value: 0x7f0900ac
			public const int Vernacular_P0_1230125subscribedto91product_name9346 = 2131296428;
			
			// aapt resource value: 0x7f0900b1
			public const int Vernacular_P0_1230125weekago = 2131296433;
			
			// aapt resource value: 0x7f0900b3
			public const int Vernacular_P0_91product_name9345NowPlaying = 2131296435;
			
			// aapt resource value: 0x7f0900b6
			public const int Vernacular_P0_91product_name93PlaybackStopped33 = 2131296438;
			
			// aapt resource value: 0x7f0900b7
			public const int Vernacular_P0_91product_name93Unlimited = 2131296439;
			
			// aapt resource value: 0x7f0900b8
			public const int Vernacular_P0_91product_name93Web = 2131296440;
			
			// aapt resource value: 0x7f0900b4
			public const int Vernacular_P0_91product_name93isnotaccessibleatthistime44checkthatyouhaveanetworkconnectionandtryagain46 = 2131296436;
			
			// aapt resource value: 0x7f0900b5
			public const int Vernacular_P0_91product_name93issyncingyourmusic = 2131296437;
			
			// aapt resource value: 0x7f0900b9
			public const int Vernacular_P0_About = 2131296441;
			
			// aapt resource value: 0x7f0900ba
			public const int Vernacular_P0_Accept = 2131296442;
			
			// aapt resource value: 0x7f0900bb
			public const int Vernacular_P0_Account = 2131296443;
			
			// aapt resource value: 0x7f0900bc
			public const int Vernacular_P0_Account47TrialExpired = 2131296444;
			
			// aapt resource value: 0x7f0900bd
			public const int Vernacular_P0_Activity = 2131296445;
			
			// aapt resource value: 0x7f0900be
			public const int Vernacular_P0_AddtoCollection = 2131296446;
			
			// aapt resource value: 0x7f0900bf
			public const int Vernacular_P0_AddtoPlaylist = 2131296447;
			
			// aapt resource value: 0x7f0900c0
			public const int Vernacular_P0_AlbumList = 2131296448;
			
			// aapt resource value: 0x7f0900c1
			public const int Vernacular_P0_Albums = 2131296449;
			
			// aapt resource value: 0x7f0900c2
			public const int Vernacular_P0_Alibraryofmillions46 = 2131296450;
			
			// aapt resource value: 0x7f0900c4
			public const int Vernacular_P0_AllPlaylists = 2131296452;
			
			// aapt resource value: 0x7f0900c5
			public const int Vernacular_P0_AllSongs = 2131296453;
			
			// aapt resource value: 0x7f0900c3
			public const int Vernacular_P0_Allow = 2131296451;
			
			// aapt resource value: 0x7f0900c6
			public const int Vernacular_P0_Always = 2131296454;
			
			// aapt resource value: 0x7f0900c7
			public const int Vernacular_P0_Anerroroccurred = 2131296455;
			
			// aapt resource value: 0x7f0900c8
			public const int Vernacular_P0_Anerroroccurred44pleasetryagain46 = 2131296456;
			
			// aapt resource value: 0x7f0900c9
			public const int Vernacular_P0_Anerroroccurredwhileregistering46Pleasere45enteryouremailaddress = 2131296457;
			
			// aapt resource value: 0x7f0900ca
			public const int Vernacular_P0_Anetworkconnectionisneeded46Goonline63 = 2131296458;
			
			// aapt resource value: 0x7f0900cb
			public const int Vernacular_P0_Anewversionof91product_name93isavailable46Wouldyouliketoupdatenow63 = 2131296459;
			
			// aapt resource value: 0x7f0900cc
			public const int Vernacular_P0_Anewversionof91product_name93isavailableandmustbeinstalledinorderfor91product_name93tocontinueworking46 = 2131296460;
			
			// aapt resource value: 0x7f0900cd
			public const int Vernacular_P0_ArtistDetails = 2131296461;
			
			// aapt resource value: 0x7f0900ce
			public const int Vernacular_P0_Artists = 2131296462;
			
			// aapt resource value: 0x7f0900cf
			public const int Vernacular_P0_Artists44albums44songs44andpeople = 2131296463;
			
			// aapt resource value: 0x7f0900d0
			public const int Vernacular_P0_Atleast3characters = 2131296464;
			
			// aapt resource value: 0x7f0900d1
			public const int Vernacular_P0_Atleast6characters = 2131296465;
			
			// aapt resource value: 0x7f0900d2
			public const int Vernacular_P0_AuthorizeApp = 2131296466;
			
			// aapt resource value: 0x7f0900d3
			public const int Vernacular_P0_AutoSyncingDisabled = 2131296467;
			
			// aapt resource value: 0x7f0900d4
			public const int Vernacular_P0_BeginSync = 2131296468;
			
			// aapt resource value: 0x7f0900d6
			public const int Vernacular_P0_BytappingSaveyouconfirmthatyouagreetothe = 2131296470;
			
			// aapt resource value: 0x7f0900d7
			public const int Vernacular_P0_Can39tSyncWhilePlaying = 2131296471;
			
			// aapt resource value: 0x7f0900d8
			public const int Vernacular_P0_Cancel = 2131296472;
			
			// aapt resource value: 0x7f0900d9
			public const int Vernacular_P0_Cannotgoonline = 2131296473;
			
			// aapt resource value: 0x7f0900db
			public const int Vernacular_P0_CheckNow = 2131296475;
			
			// aapt resource value: 0x7f0900da
			public const int Vernacular_P0_CheckingforSongs464646 = 2131296474;
			
			// aapt resource value: 0x7f0900dc
			public const int Vernacular_P0_ChooseaPlaylist = 2131296476;
			
			// aapt resource value: 0x7f0900dd
			public const int Vernacular_P0_City44StateorCountry = 2131296477;
			
			// aapt resource value: 0x7f0900de
			public const int Vernacular_P0_Code = 2131296478;
			
			// aapt resource value: 0x7f0900df
			public const int Vernacular_P0_Collaborations = 2131296479;
			
			// aapt resource value: 0x7f0900e0
			public const int Vernacular_P0_Collectandshare46 = 2131296480;
			
			// aapt resource value: 0x7f0900e1
			public const int Vernacular_P0_Collection = 2131296481;
			
			// aapt resource value: 0x7f0900e2
			public const int Vernacular_P0_Compilations = 2131296482;
			
			// aapt resource value: 0x7f0900e3
			public const int Vernacular_P0_Complimentarysubscription45EndsToday33 = 2131296483;
			
			// aapt resource value: 0x7f0900e4
			public const int Vernacular_P0_Complimentarysubscription45EndsTomorrow33 = 2131296484;
			
			// aapt resource value: 0x7f0900e5
			public const int Vernacular_P0_Confirm = 2131296485;
			
			// aapt resource value: 0x7f0900e6
			public const int Vernacular_P0_Connection = 2131296486;
			
			// aapt resource value: 0x7f0900e7
			public const int Vernacular_P0_Continue = 2131296487;
			
			// aapt resource value: 0x7f0900e8
			public const int Vernacular_P0_Copyright1692012Selbevio44Inc46 = 2131296488;
			
			// aapt resource value: 0x7f0900e9
			public const int Vernacular_P0_Couldn39tloadcontent46 = 2131296489;
			
			// aapt resource value: 0x7f0900ea
			public const int Vernacular_P0_Couldnotfind1230125 = 2131296490;
			
			// aapt resource value: 0x7f0900eb
			public const int Vernacular_P0_Deny = 2131296491;
			
			// aapt resource value: 0x7f0900ec
			public const int Vernacular_P0_Discovernewmusic46 = 2131296492;
			
			// aapt resource value: 0x7f0900ed
			public const int Vernacular_P0_Dismiss = 2131296493;
			
			// aapt resource value: 0x7f0900ee
			public const int Vernacular_P0_Done = 2131296494;
			
			// aapt resource value: 0x7f0900ef
			public const int Vernacular_P0_EditAddressorRe45send = 2131296495;
			
			// aapt resource value: 0x7f0900f0
			public const int Vernacular_P0_Email = 2131296496;
			
			// aapt resource value: 0x7f0900f1
			public const int Vernacular_P0_Empty = 2131296497;
			
			// aapt resource value: 0x7f0900f2
			public const int Vernacular_P0_Enterpasswordagain = 2131296498;
			
			// aapt resource value: 0x7f0900f3
			public const int Vernacular_P0_Error = 2131296499;
			
			// aapt resource value: 0x7f0900f4
			public const int Vernacular_P0_Erroraddingsong = 2131296500;
			
			// aapt resource value: 0x7f0900f5
			public const int Vernacular_P0_Everyone = 2131296501;
			
			// aapt resource value: 0x7f0900f6
			public const int Vernacular_P0_Explicit = 2131296502;
			
			// aapt resource value: 0x7f090066
			public const int Vernacular_P0_F_123012539s = 2131296358;
			
			// aapt resource value: 0x7f090069
			public const int Vernacular_P0_F_123012539sCollection = 2131296361;
			
			// aapt resource value: 0x7f09006c
			public const int Vernacular_P0_F_123012539sHeavyRotation = 2131296364;
			
			// aapt resource value: 0x7f09006f
			public const int Vernacular_P0_F_123012539sHistory = 2131296367;
			
			// aapt resource value: 0x7f090072
			public const int Vernacular_P0_F_123012539sPlaylists = 2131296370;
			
			// aapt resource value: 0x7f090075
			public const int Vernacular_P0_F_123012539sQueue = 2131296373;
			
			// aapt resource value: 0x7f09007b
			public const int Vernacular_P0_F_123012539sRecentActivity = 2131296379;
			
			// aapt resource value: 0x7f090078
			public const int Vernacular_P0_F_123012539squeueisempty46 = 2131296376;
			
			// aapt resource value: 0x7f09007c
			public const int Vernacular_P0_F_1230125addedsomemusictohercollection46 = 2131296380;
			
			// aapt resource value: 0x7f090086
			public const int Vernacular_P0_F_1230125doesn39thaveacollection46 = 2131296390;
			
			// aapt resource value: 0x7f090089
			public const int Vernacular_P0_F_1230125doesn39thaveanyplaylists46 = 2131296393;
			
			// aapt resource value: 0x7f09008e
			public const int Vernacular_P0_F_1230125hasn39tplayedanymusic46 = 2131296398;
			
			// aapt resource value: 0x7f090091
			public const int Vernacular_P0_F_1230125hasnoactivity46 = 2131296401;
			
			// aapt resource value: 0x7f090094
			public const int Vernacular_P0_F_1230125hasnofollowers46 = 2131296404;
			
			// aapt resource value: 0x7f090099
			public const int Vernacular_P0_F_1230125isn39tfollowinganybody46 = 2131296409;
			
			// aapt resource value: 0x7f0900ad
			public const int Vernacular_P0_F_1230125syncedsomemusictoher91product_name93mobileapp46 = 2131296429;
			
			// aapt resource value: 0x7f0900af
			public const int Vernacular_P0_F_1230125updatedherplaylist46 = 2131296431;
			
			// aapt resource value: 0x7f090129
			public const int Vernacular_P0_F_Nobodyisfollowingyou46 = 2131296553;
			
			// aapt resource value: 0x7f0901aa
			public const int Vernacular_P0_F_Wedon39thaveanyrecommendationsfor123012546 = 2131296682;
			
			// aapt resource value: 0x7f0901ad
			public const int Vernacular_P0_F_Wedon39thaveanyrecommendationsforyou46 = 2131296685;
			
			// aapt resource value: 0x7f0901b7
			public const int Vernacular_P0_F_Youaren39tfollowinganybody46 = 2131296695;
			
			// aapt resource value: 0x7f0901bd
			public const int Vernacular_P0_F_Youdon39thaveacollection46 = 2131296701;
			
			// aapt resource value: 0x7f0901c0
			public const int Vernacular_P0_F_Youdon39thaveanyactivity46 = 2131296704;
			
			// aapt resource value: 0x7f0901c3
			public const int Vernacular_P0_F_Youdon39thaveanyofflineplaylists46 = 2131296707;
			
			// aapt resource value: 0x7f0901c6
			public const int Vernacular_P0_F_Youdon39thaveanyplaylists46 = 2131296710;
			
			// aapt resource value: 0x7f0901ca
			public const int Vernacular_P0_F_Youhaven39tplayedanymusic46 = 2131296714;
			
			// aapt resource value: 0x7f0901cd
			public const int Vernacular_P0_F_Youhaven39tsyncedanysongstoplayoffline46 = 2131296717;
			
			// aapt resource value: 0x7f0901e3
			public const int Vernacular_P0_F_Yourqueueisempty46 = 2131296739;
			
			// aapt resource value: 0x7f0901e7
			public const int Vernacular_P0_F_Yoursearchhadnoresults46 = 2131296743;
			
			// aapt resource value: 0x7f09019e
			public const int Vernacular_P0_F_updated123012539splaylist46 = 2131296670;
			
			// aapt resource value: 0x7f0900f7
			public const int Vernacular_P0_Failedtocreateaccount581230125 = 2131296503;
			
			// aapt resource value: 0x7f0900f8
			public const int Vernacular_P0_Failedtogetapplicationmetadata44aborting464646 = 2131296504;
			
			// aapt resource value: 0x7f0900f9
			public const int Vernacular_P0_Female = 2131296505;
			
			// aapt resource value: 0x7f0900fa
			public const int Vernacular_P0_First = 2131296506;
			
			// aapt resource value: 0x7f0900fb
			public const int Vernacular_P0_FirstName = 2131296507;
			
			// aapt resource value: 0x7f0900fc
			public const int Vernacular_P0_Follow = 2131296508;
			
			// aapt resource value: 0x7f0900fd
			public const int Vernacular_P0_Followers = 2131296509;
			
			// aapt resource value: 0x7f0900fe
			public const int Vernacular_P0_Followfriends44tastemakers44andtheartiststhemselves46 = 2131296510;
			
			// aapt resource value: 0x7f0900ff
			public const int Vernacular_P0_Following = 2131296511;
			
			// aapt resource value: 0x7f090100
			public const int Vernacular_P0_Following1230125 = 2131296512;
			
			// aapt resource value: 0x7f090101
			public const int Vernacular_P0_Free30daytrialwhenaddingyourTELUSaccount45oruseagiftcard46 = 2131296513;
			
			// aapt resource value: 0x7f090102
			public const int Vernacular_P0_FreeTrial = 2131296514;
			
			// aapt resource value: 0x7f090103
			public const int Vernacular_P0_Frommassivehits44toraregemsandcultclassics46 = 2131296515;
			
			// aapt resource value: 0x7f090104
			public const int Vernacular_P0_Get91product_name93UnlimitedSubscription = 2131296516;
			
			// aapt resource value: 0x7f090105
			public const int Vernacular_P0_GoOffline = 2131296517;
			
			// aapt resource value: 0x7f090106
			public const int Vernacular_P0_GoOnline = 2131296518;
			
			// aapt resource value: 0x7f090107
			public const int Vernacular_P0_GoOnline63 = 2131296519;
			
			// aapt resource value: 0x7f090108
			public const int Vernacular_P0_HeavyRotation = 2131296520;
			
			// aapt resource value: 0x7f090109
			public const int Vernacular_P0_Help = 2131296521;
			
			// aapt resource value: 0x7f09010a
			public const int Vernacular_P0_History = 2131296522;
			
			// aapt resource value: 0x7f09010b
			public const int Vernacular_P0_Home = 2131296523;
			
			// aapt resource value: 0x7f09010c
			public const int Vernacular_P0_Iacceptthe91product_name93termsofservice46 = 2131296524;
			
			// aapt resource value: 0x7f09010d
			public const int Vernacular_P0_Initializing = 2131296525;
			
			// aapt resource value: 0x7f09010e
			public const int Vernacular_P0_Introduction = 2131296526;
			
			// aapt resource value: 0x7f09010f
			public const int Vernacular_P0_Invalidconfirmationcode = 2131296527;
			
			// aapt resource value: 0x7f090110
			public const int Vernacular_P0_Invalidplaylistname = 2131296528;
			
			// aapt resource value: 0x7f090111
			public const int Vernacular_P0_Invalidstreamfor1230125 = 2131296529;
			
			// aapt resource value: 0x7f090112
			public const int Vernacular_P0_Justnow = 2131296530;
			
			// aapt resource value: 0x7f090113
			public const int Vernacular_P0_Keepfavoritescloseathandandsharemusicyoulove46 = 2131296531;
			
			// aapt resource value: 0x7f090114
			public const int Vernacular_P0_Last = 2131296532;
			
			// aapt resource value: 0x7f090117
			public const int Vernacular_P0_LastName = 2131296535;
			
			// aapt resource value: 0x7f090118
			public const int Vernacular_P0_LastWeek = 2131296536;
			
			// aapt resource value: 0x7f090115
			public const int Vernacular_P0_Lastchecked581230125 = 2131296533;
			
			// aapt resource value: 0x7f090116
			public const int Vernacular_P0_Lastchecked58never = 2131296534;
			
			// aapt resource value: 0x7f090119
			public const int Vernacular_P0_Loading464646 = 2131296537;
			
			// aapt resource value: 0x7f09011a
			public const int Vernacular_P0_Location = 2131296538;
			
			// aapt resource value: 0x7f09011b
			public const int Vernacular_P0_Loginfailed = 2131296539;
			
			// aapt resource value: 0x7f090065
			public const int Vernacular_P0_M_123012539s = 2131296357;
			
			// aapt resource value: 0x7f090068
			public const int Vernacular_P0_M_123012539sCollection = 2131296360;
			
			// aapt resource value: 0x7f09006b
			public const int Vernacular_P0_M_123012539sHeavyRotation = 2131296363;
			
			// aapt resource value: 0x7f09006e
			public const int Vernacular_P0_M_123012539sHistory = 2131296366;
			
			// aapt resource value: 0x7f090071
			public const int Vernacular_P0_M_123012539sPlaylists = 2131296369;
			
			// aapt resource value: 0x7f090074
			public const int Vernacular_P0_M_123012539sQueue = 2131296372;
			
			// aapt resource value: 0x7f09007a
			public const int Vernacular_P0_M_123012539sRecentActivity = 2131296378;
			
			// aapt resource value: 0x7f090077
			public const int Vernacular_P0_M_123012539squeueisempty46 = 2131296375;
			
			// aapt resource value: 0x7f09007d
			public const int Vernacular_P0_M_1230125addedsomemusictohiscollection46 = 2131296381;
			
			// aapt resource value: 0x7f090085
			public const int Vernacular_P0_M_1230125doesn39thaveacollection46 = 2131296389;
			
			// aapt resource value: 0x7f090088
			public const int Vernacular_P0_M_1230125doesn39thaveanyplaylists46 = 2131296392;
			
			// aapt resource value: 0x7f09008d
			public const int Vernacular_P0_M_1230125hasn39tplayedanymusic46 = 2131296397;
			
			// aapt resource value: 0x7f090090
			public const int Vernacular_P0_M_1230125hasnoactivity46 = 2131296400;
			
			// aapt resource value: 0x7f090093
			public const int Vernacular_P0_M_1230125hasnofollowers46 = 2131296403;
			
			// aapt resource value: 0x7f090098
			public const int Vernacular_P0_M_1230125isn39tfollowinganybody46 = 2131296408;
			
			// aapt resource value: 0x7f0900ae
			public const int Vernacular_P0_M_1230125syncedsomemusictohis91product_name93mobileapp46 = 2131296430;
			
			// aapt resource value: 0x7f0900b0
			public const int Vernacular_P0_M_1230125updatedhisplaylist46 = 2131296432;
			
			// aapt resource value: 0x7f090128
			public const int Vernacular_P0_M_Nobodyisfollowingyou46 = 2131296552;
			
			// aapt resource value: 0x7f0901a9
			public const int Vernacular_P0_M_Wedon39thaveanyrecommendationsfor123012546 = 2131296681;
			
			// aapt resource value: 0x7f0901ac
			public const int Vernacular_P0_M_Wedon39thaveanyrecommendationsforyou46 = 2131296684;
			
			// aapt resource value: 0x7f0901b6
			public const int Vernacular_P0_M_Youaren39tfollowinganybody46 = 2131296694;
			
			// aapt resource value: 0x7f0901bc
			public const int Vernacular_P0_M_Youdon39thaveacollection46 = 2131296700;
			
			// aapt resource value: 0x7f0901bf
			public const int Vernacular_P0_M_Youdon39thaveanyactivity46 = 2131296703;
			
			// aapt resource value: 0x7f0901c2
			public const int Vernacular_P0_M_Youdon39thaveanyofflineplaylists46 = 2131296706;
			
			// aapt resource value: 0x7f0901c5
			public const int Vernacular_P0_M_Youdon39thaveanyplaylists46 = 2131296709;
			
			// aapt resource value: 0x7f0901c9
			public const int Vernacular_P0_M_Youhaven39tplayedanymusic46 = 2131296713;
			
			// aapt resource value: 0x7f0901cc
			public const int Vernacular_P0_M_Youhaven39tsyncedanysongstoplayoffline46 = 2131296716;
			
			// aapt resource value: 0x7f0901e2
			public const int Vernacular_P0_M_Yourqueueisempty46 = 2131296738;
			
			// aapt resource value: 0x7f0901e6
			public const int Vernacular_P0_M_Yoursearchhadnoresults46 = 2131296742;
			
			// aapt resource value: 0x7f09019d
			public const int Vernacular_P0_M_updated123012539splaylist46 = 2131296669;
			
			// aapt resource value: 0x7f09011c
			public const int Vernacular_P0_Male = 2131296540;
			
			// aapt resource value: 0x7f09011d
			public const int Vernacular_P0_MediaPlayererrorfor1230125 = 2131296541;
			
			// aapt resource value: 0x7f09011e
			public const int Vernacular_P0_Millionsofsongs46On45demand4692nNoads46 = 2131296542;
			
			// aapt resource value: 0x7f09011f
			public const int Vernacular_P0_More1230125 = 2131296543;
			
			// aapt resource value: 0x7f090120
			public const int Vernacular_P0_Music92neverywhere46 = 2131296544;
			
			// aapt resource value: 0x7f090121
			public const int Vernacular_P0_Network = 2131296545;
			
			// aapt resource value: 0x7f090122
			public const int Vernacular_P0_Networkerrorplaying1230125 = 2131296546;
			
			// aapt resource value: 0x7f090123
			public const int Vernacular_P0_Never = 2131296547;
			
			// aapt resource value: 0x7f090124
			public const int Vernacular_P0_NewPlaylist = 2131296548;
			
			// aapt resource value: 0x7f090125
			public const int Vernacular_P0_NewPlaylist464646 = 2131296549;
			
			// aapt resource value: 0x7f090126
			public const int Vernacular_P0_NewReleases = 2131296550;
			
			// aapt resource value: 0x7f09012a
			public const int Vernacular_P0_NoMobileAccess = 2131296554;
			
			// aapt resource value: 0x7f09012b
			public const int Vernacular_P0_NoNetworkConnection = 2131296555;
			
			// aapt resource value: 0x7f09012d
			public const int Vernacular_P0_NoStorageAvailable = 2131296557;
			
			// aapt resource value: 0x7f090127
			public const int Vernacular_P0_Nobodyisfollowingyou46 = 2131296551;
			
			// aapt resource value: 0x7f09012c
			public const int Vernacular_P0_Nosongstosync = 2131296556;
			
			// aapt resource value: 0x7f09012f
			public const int Vernacular_P0_NotNow = 2131296559;
			
			// aapt resource value: 0x7f09012e
			public const int Vernacular_P0_Notallowedtoplay1230125 = 2131296558;
			
			// aapt resource value: 0x7f090130
			public const int Vernacular_P0_NowPlaying = 2131296560;
			
			// aapt resource value: 0x7f090133
			public const int Vernacular_P0_OK = 2131296563;
			
			// aapt resource value: 0x7f090131
			public const int Vernacular_P0_Offline = 2131296561;
			
			// aapt resource value: 0x7f090132
			public const int Vernacular_P0_Offline58Nonetworkavailable = 2131296562;
			
			// aapt resource value: 0x7f090134
			public const int Vernacular_P0_Online = 2131296564;
			
			// aapt resource value: 0x7f090135
			public const int Vernacular_P0_Password = 2131296565;
			
			// aapt resource value: 0x7f090137
			public const int Vernacular_P0_PauseSync = 2131296567;
			
			// aapt resource value: 0x7f090136
			public const int Vernacular_P0_Paused = 2131296566;
			
			// aapt resource value: 0x7f090138
			public const int Vernacular_P0_PaymentTerms = 2131296568;
			
			// aapt resource value: 0x7f090139
			public const int Vernacular_P0_People = 2131296569;
			
			// aapt resource value: 0x7f09013b
			public const int Vernacular_P0_PlayStation = 2131296571;
			
			// aapt resource value: 0x7f09013a
			public const int Vernacular_P0_Playlists = 2131296570;
			
			// aapt resource value: 0x7f09013c
			public const int Vernacular_P0_Pleasecheckyouremail46 = 2131296572;
			
			// aapt resource value: 0x7f09013d
			public const int Vernacular_P0_Pleaseenteryouremailaddress46 = 2131296573;
			
			// aapt resource value: 0x7f09013e
			public const int Vernacular_P0_Pleaseexplainyourproblem46 = 2131296574;
			
			// aapt resource value: 0x7f09013f
			public const int Vernacular_P0_Popularon91product_name93 = 2131296575;
			
			// aapt resource value: 0x7f090140
			public const int Vernacular_P0_PrivacyPolicy = 2131296576;
			
			// aapt resource value: 0x7f090141
			public const int Vernacular_P0_Queue = 2131296577;
			
			// aapt resource value: 0x7f090142
			public const int Vernacular_P0_Queueupmusictoplaylaterusing91product_name93ontheweb46 = 2131296578;
			
			// aapt resource value: 0x7f090143
			public const int Vernacular_P0_Quit = 2131296579;
			
			// aapt resource value: 0x7f090144
			public const int Vernacular_P0_RecentActivity = 2131296580;
			
			// aapt resource value: 0x7f090145
			public const int Vernacular_P0_Recommendations = 2131296581;
			
			// aapt resource value: 0x7f090146
			public const int Vernacular_P0_Recommended = 2131296582;
			
			// aapt resource value: 0x7f090147
			public const int Vernacular_P0_Redeem = 2131296583;
			
			// aapt resource value: 0x7f090148
			public const int Vernacular_P0_RedeemGiftCard = 2131296584;
			
			// aapt resource value: 0x7f090149
			public const int Vernacular_P0_Registerforyourfreetrial = 2131296585;
			
			// aapt resource value: 0x7f09014a
			public const int Vernacular_P0_Registration = 2131296586;
			
			// aapt resource value: 0x7f09014b
			public const int Vernacular_P0_Reload = 2131296587;
			
			// aapt resource value: 0x7f09014c
			public const int Vernacular_P0_RemovefromCollection = 2131296588;
			
			// aapt resource value: 0x7f09014d
			public const int Vernacular_P0_RemovefromMobile = 2131296589;
			
			// aapt resource value: 0x7f09014e
			public const int Vernacular_P0_RemovefromthisPlaylist = 2131296590;
			
			// aapt resource value: 0x7f09014f
			public const int Vernacular_P0_RequiredUpdateAvailable = 2131296591;
			
			// aapt resource value: 0x7f090150
			public const int Vernacular_P0_Resultsfor34123012534 = 2131296592;
			
			// aapt resource value: 0x7f090151
			public const int Vernacular_P0_ResumeSync = 2131296593;
			
			// aapt resource value: 0x7f090152
			public const int Vernacular_P0_Retry = 2131296594;
			
			// aapt resource value: 0x7f090153
			public const int Vernacular_P0_Save = 2131296595;
			
			// aapt resource value: 0x7f090154
			public const int Vernacular_P0_Search = 2131296596;
			
			// aapt resource value: 0x7f090158
			public const int Vernacular_P0_SearchResults = 2131296600;
			
			// aapt resource value: 0x7f090155
			public const int Vernacular_P0_Searchforaplaylist44orstartonebyfindingasongtoaddandusingthe43button46 = 2131296597;
			
			// aapt resource value: 0x7f090156
			public const int Vernacular_P0_Searchformusic44andaddittoyourcollectionusingthe43buttons46 = 2131296598;
			
			// aapt resource value: 0x7f090157
			public const int Vernacular_P0_Searchformusicorplayliststoaddtoyourcollection46 = 2131296599;
			
			// aapt resource value: 0x7f090159
			public const int Vernacular_P0_SelectyourBirthdate = 2131296601;
			
			// aapt resource value: 0x7f09015a
			public const int Vernacular_P0_SelectyourGender = 2131296602;
			
			// aapt resource value: 0x7f09015b
			public const int Vernacular_P0_Settings = 2131296603;
			
			// aapt resource value: 0x7f09015c
			public const int Vernacular_P0_Share = 2131296604;
			
			// aapt resource value: 0x7f09015d
			public const int Vernacular_P0_Show = 2131296605;
			
			// aapt resource value: 0x7f09015e
			public const int Vernacular_P0_Show1230125 = 2131296606;
			
			// aapt resource value: 0x7f090160
			public const int Vernacular_P0_Showmorealbums = 2131296608;
			
			// aapt resource value: 0x7f090161
			public const int Vernacular_P0_Showmoreartists = 2131296609;
			
			// aapt resource value: 0x7f090162
			public const int Vernacular_P0_Showmoreitems = 2131296610;
			
			// aapt resource value: 0x7f090163
			public const int Vernacular_P0_Showmorepeople = 2131296611;
			
			// aapt resource value: 0x7f090164
			public const int Vernacular_P0_Showmoreplaylists = 2131296612;
			
			// aapt resource value: 0x7f090165
			public const int Vernacular_P0_Showmoresongs = 2131296613;
			
			// aapt resource value: 0x7f090166
			public const int Vernacular_P0_Shuffle = 2131296614;
			
			// aapt resource value: 0x7f090167
			public const int Vernacular_P0_SignIn = 2131296615;
			
			// aapt resource value: 0x7f090169
			public const int Vernacular_P0_SignUp = 2131296617;
			
			// aapt resource value: 0x7f09016a
			public const int Vernacular_P0_SignUp40Step1230125of341 = 2131296618;
			
			// aapt resource value: 0x7f090168
			public const int Vernacular_P0_Signingin464646 = 2131296616;
			
			// aapt resource value: 0x7f09016b
			public const int Vernacular_P0_Similarto1230125 = 2131296619;
			
			// aapt resource value: 0x7f09016c
			public const int Vernacular_P0_Songadded = 2131296620;
			
			// aapt resource value: 0x7f09016d
			public const int Vernacular_P0_Songs = 2131296621;
			
			// aapt resource value: 0x7f09016e
			public const int Vernacular_P0_Source = 2131296622;
			
			// aapt resource value: 0x7f090170
			public const int Vernacular_P0_StartTrial = 2131296624;
			
			// aapt resource value: 0x7f09016f
			public const int Vernacular_P0_Startingsync464646 = 2131296623;
			
			// aapt resource value: 0x7f090171
			public const int Vernacular_P0_StreamHigh45QualityAudio = 2131296625;
			
			// aapt resource value: 0x7f090172
			public const int Vernacular_P0_SubmitLog = 2131296626;
			
			// aapt resource value: 0x7f090173
			public const int Vernacular_P0_Subscribe = 2131296627;
			
			// aapt resource value: 0x7f090175
			public const int Vernacular_P0_SubscribeNow = 2131296629;
			
			// aapt resource value: 0x7f090174
			public const int Vernacular_P0_Subscribed = 2131296628;
			
			// aapt resource value: 0x7f090176
			public const int Vernacular_P0_Sync = 2131296630;
			
			// aapt resource value: 0x7f090177
			public const int Vernacular_P0_SyncAutomatically = 2131296631;
			
			// aapt resource value: 0x7f090178
			public const int Vernacular_P0_Synccomplete = 2131296632;
			
			// aapt resource value: 0x7f090179
			public const int Vernacular_P0_Synced1230125song = 2131296633;
			
			// aapt resource value: 0x7f09017b
			public const int Vernacular_P0_SyncedOnly = 2131296635;
			
			// aapt resource value: 0x7f09017c
			public const int Vernacular_P0_Syncing = 2131296636;
			
			// aapt resource value: 0x7f09017d
			public const int Vernacular_P0_Syncing1230125 = 2131296637;
			
			// aapt resource value: 0x7f09017e
			public const int Vernacular_P0_Syncing1230125song = 2131296638;
			
			// aapt resource value: 0x7f090180
			public const int Vernacular_P0_SynctoMobile = 2131296640;
			
			// aapt resource value: 0x7f090181
			public const int Vernacular_P0_TermsofService = 2131296641;
			
			// aapt resource value: 0x7f090182
			public const int Vernacular_P0_ThankYou33 = 2131296642;
			
			// aapt resource value: 0x7f090183
			public const int Vernacular_P0_Thankyouforhelpingustroubleshootandimprove91product_name9346 = 2131296643;
			
			// aapt resource value: 0x7f090184
			public const int Vernacular_P0_Theapplication34123012534wouldliketoaccessyour91product_name93account46 = 2131296644;
			
			// aapt resource value: 0x7f090185
			public const int Vernacular_P0_Themusicwillnotbere45synced44butisbeingconvertedtoanewformat46Text45onlyinformationwillbere45synced46 = 2131296645;
			
			// aapt resource value: 0x7f090186
			public const int Vernacular_P0_Thepasswordsyouentereddidnotmatch46 = 2131296646;
			
			// aapt resource value: 0x7f090187
			public const int Vernacular_P0_Thepasswordyouenteredistooshort46 = 2131296647;
			
			// aapt resource value: 0x7f090188
			public const int Vernacular_P0_Therearenosongs10availablefromthisartist10 = 2131296648;
			
			// aapt resource value: 0x7f090189
			public const int Vernacular_P0_ThisWeek = 2131296649;
			
			// aapt resource value: 0x7f09018a
			public const int Vernacular_P0_Title = 2131296650;
			
			// aapt resource value: 0x7f09018b
			public const int Vernacular_P0_TopAlbums = 2131296651;
			
			// aapt resource value: 0x7f09018c
			public const int Vernacular_P0_TopCharts = 2131296652;
			
			// aapt resource value: 0x7f09018d
			public const int Vernacular_P0_TopSongs = 2131296653;
			
			// aapt resource value: 0x7f09018e
			public const int Vernacular_P0_Trial451230125daysremaining = 2131296654;
			
			// aapt resource value: 0x7f09018f
			public const int Vernacular_P0_Trial45EndsToday = 2131296655;
			
			// aapt resource value: 0x7f090190
			public const int Vernacular_P0_Trial45EndsTomorrow = 2131296656;
			
			// aapt resource value: 0x7f090191
			public const int Vernacular_P0_Try91product_name93forFree = 2131296657;
			
			// aapt resource value: 0x7f090192
			public const int Vernacular_P0_TwoWeeksAgo = 2131296658;
			
			// aapt resource value: 0x7f090193
			public const int Vernacular_P0_Unabletosync1230125song = 2131296659;
			
			// aapt resource value: 0x7f090195
			public const int Vernacular_P0_Unfollow = 2131296661;
			
			// aapt resource value: 0x7f090196
			public const int Vernacular_P0_Unknown = 2131296662;
			
			// aapt resource value: 0x7f090197
			public const int Vernacular_P0_Unknownplaybackerrorfor1230125 = 2131296663;
			
			// aapt resource value: 0x7f090198
			public const int Vernacular_P0_Unplugyourphonefromyourcomputerorturnoffmassstorageinordertouseofflineplayback46 = 2131296664;
			
			// aapt resource value: 0x7f090199
			public const int Vernacular_P0_Unsubscribe = 2131296665;
			
			// aapt resource value: 0x7f09019a
			public const int Vernacular_P0_Update = 2131296666;
			
			// aapt resource value: 0x7f09019b
			public const int Vernacular_P0_UpdateAvailable = 2131296667;
			
			// aapt resource value: 0x7f09019f
			public const int Vernacular_P0_UpdatingSyncedMusic = 2131296671;
			
			// aapt resource value: 0x7f0901a0
			public const int Vernacular_P0_Upgrade = 2131296672;
			
			// aapt resource value: 0x7f0901a1
			public const int Vernacular_P0_UpgradeNow = 2131296673;
			
			// aapt resource value: 0x7f0901a2
			public const int Vernacular_P0_User = 2131296674;
			
			// aapt resource value: 0x7f0901a3
			public const int Vernacular_P0_Username = 2131296675;
			
			// aapt resource value: 0x7f0901a4
			public const int Vernacular_P0_UsersList = 2131296676;
			
			// aapt resource value: 0x7f0901a5
			public const int Vernacular_P0_ViewthisAlbum = 2131296677;
			
			// aapt resource value: 0x7f0901a6
			public const int Vernacular_P0_Waitingtosync1230125song = 2131296678;
			
			// aapt resource value: 0x7f0901a8
			public const int Vernacular_P0_Wedon39thaveanyrecommendationsfor123012546 = 2131296680;
			
			// aapt resource value: 0x7f0901ab
			public const int Vernacular_P0_Wedon39thaveanyrecommendationsforyou46 = 2131296683;
			
			// aapt resource value: 0x7f0901ae
			public const int Vernacular_P0_Wejustsentamessageto1230125withalinktofinishsigningup46 = 2131296686;
			
			// aapt resource value: 0x7f0901af
			public const int Vernacular_P0_Welcometo91product_name93 = 2131296687;
			
			// aapt resource value: 0x7f0901b0
			public const int Vernacular_P0_Wewillfirstsendamessagetoverifytheaddressyouprovide46Clickthelinkinthemessagetofinishsigningup46Youcandothisfromyourcomputerormobiledevice46 = 2131296688;
			
			// aapt resource value: 0x7f0901b1
			public const int Vernacular_P0_Wi45FiConnectionNeeded = 2131296689;
			
			// aapt resource value: 0x7f0901b2
			public const int Vernacular_P0_Wi45FiOnly = 2131296690;
			
			// aapt resource value: 0x7f0901b3
			public const int Vernacular_P0_You = 2131296691;
			
			// aapt resource value: 0x7f0901b5
			public const int Vernacular_P0_Youaren39tfollowinganybody46 = 2131296693;
			
			// aapt resource value: 0x7f0901b8
			public const int Vernacular_P0_Youarenowsubscribedto91product_name93Unlimited33Enjoythemusic33 = 2131296696;
			
			// aapt resource value: 0x7f0901b9
			public const int Vernacular_P0_Youaresignedinto91product_name93as58 = 2131296697;
			
			// aapt resource value: 0x7f0901ba
			public const int Vernacular_P0_Youcanredeemyourgiftcardnow46 = 2131296698;
			
			// aapt resource value: 0x7f0901bb
			public const int Vernacular_P0_Youdon39thaveacollection46 = 2131296699;
			
			// aapt resource value: 0x7f0901be
			public const int Vernacular_P0_Youdon39thaveanyactivity46 = 2131296702;
			
			// aapt resource value: 0x7f0901c1
			public const int Vernacular_P0_Youdon39thaveanyofflineplaylists46 = 2131296705;
			
			// aapt resource value: 0x7f0901c4
			public const int Vernacular_P0_Youdon39thaveanyplaylists46 = 2131296708;
			
			// aapt resource value: 0x7f0901c7
			public const int Vernacular_P0_Youhavebeenloggedoutasourtokenhasexpired46 = 2131296711;
			
			// aapt resource value: 0x7f0901c8
			public const int Vernacular_P0_Youhaven39tplayedanymusic46 = 2131296712;
			
			// aapt resource value: 0x7f0901cb
			public const int Vernacular_P0_Youhaven39tsyncedanysongstoplayoffline46 = 2131296715;
			
			// aapt resource value: 0x7f0901ce
			public const int Vernacular_P0_YoumayrevokeaccessatanytimebyvisitingyourSettingspageat1091website_url9310 = 2131296718;
			
			// aapt resource value: 0x7f0901cf
			public const int Vernacular_P0_Youmustacceptthetermsofserviceinordertousethe91product_name93service46 = 2131296719;
			
			// aapt resource value: 0x7f0901d0
			public const int Vernacular_P0_Youmustenteryouremailaddress = 2131296720;
			
			// aapt resource value: 0x7f0901d1
			public const int Vernacular_P0_Youmustenteryouremailaddressandpassword46 = 2131296721;
			
			// aapt resource value: 0x7f0901d2
			public const int Vernacular_P0_Youmustfilloutalloftheformfields46 = 2131296722;
			
			// aapt resource value: 0x7f0901d3
			public const int Vernacular_P0_Youmusthavean91product_name93Unlimitedsubscriptioninordertousethemobileapps46Youcurrentlyhavean91product_name93Websubscription46Youcancontinuetousethemobileapponlytolistento30secondpreviewclips46Pleaseupgradeyoursubscriptiontousethemobileapp39sfullfeatures46 = 2131296723;
			
			// aapt resource value: 0x7f0901d7
			public const int Vernacular_P0_YourDeviceisFull = 2131296727;
			
			// aapt resource value: 0x7f0901dd
			public const int Vernacular_P0_YourNetwork = 2131296733;
			
			// aapt resource value: 0x7f0901d4
			public const int Vernacular_P0_Yourbirthdatewillnotbevisibletothepublic46 = 2131296724;
			
			// aapt resource value: 0x7f0901d5
			public const int Vernacular_P0_Yourcomplimentarysubscriptioncreditendstoday46Visit91website_url93fromyourcomputerformoreinformation44orsubscribenow33 = 2131296725;
			
			// aapt resource value: 0x7f0901d6
			public const int Vernacular_P0_Yourcomplimentarysubscriptioncreditendstomorrow46Visit91website_url93fromyourcomputerformoreinformation44orsubscribenow33 = 2131296726;
			
			// aapt resource value: 0x7f0901d8
			public const int Vernacular_P0_Yourfreetrialends123012546Visit91website_url93fromyourcomputerformoreinformation44orsubscribenow33 = 2131296728;
			
			// aapt resource value: 0x7f0901d9
			public const int Vernacular_P0_Yourfreetrialendstomorrow46Visit91website_url93fromyourcomputerformoreinformation44orsubscribenow33 = 2131296729;
			
			// aapt resource value: 0x7f0901da
			public const int Vernacular_P0_Yourfreetrialisendingtoday46Visit91website_url93fromyourcomputerformoreinformation44orsubscribenow33 = 2131296730;
			
			// aapt resource value: 0x7f0901db
			public const int Vernacular_P0_Yourheavyrotationisaselectionofyourtopalbums46 = 2131296731;
			
			// aapt resource value: 0x7f0901dc
			public const int Vernacular_P0_Yourmusicispausedbecauseyoustartedplayingfromanotherlocation46 = 2131296732;
			
			// aapt resource value: 0x7f0901de
			public const int Vernacular_P0_Yournetwork39sactivityisbasedonpeopleyoufollow46 = 2131296734;
			
			// aapt resource value: 0x7f0901df
			public const int Vernacular_P0_Yournetwork39sheavyrotationisaselectionofyourfriends39topalbums46 = 2131296735;
			
			// aapt resource value: 0x7f0901e0
			public const int Vernacular_P0_Yourplaylistnamecannotbe344634or34464634 = 2131296736;
			
			// aapt resource value: 0x7f0901e1
			public const int Vernacular_P0_Yourqueueisempty46 = 2131296737;
			
			// aapt resource value: 0x7f0901e4
			public const int Vernacular_P0_Yours = 2131296740;
			
			// aapt resource value: 0x7f0901e5
			public const int Vernacular_P0_Yoursearchhadnoresults46 = 2131296741;
			
			// aapt resource value: 0x7f0901e8
			public const int Vernacular_P0_Yourtrialof91product_name93mobileaccessstartsnow46Enjoyunlimitedmusiconyourmobiledevices46 = 2131296744;
			
			// aapt resource value: 0x7f0901e9
			public const int Vernacular_P0_Yourusernamewillbeusedinthepubliclinktoyourprofile46Youcanalwayschangeitlater46 = 2131296745;
			
			// aapt resource value: 0x7f0901ea
			public const int Vernacular_P0_Youshouldonlyallowapplicationsthatyoutrusttoaccessyour91product_name93account46 = 2131296746;
			
			// aapt resource value: 0x7f0901eb
			public const int Vernacular_P0_Youstartedplayingmusicelsewhere46 = 2131296747;
			
			// aapt resource value: 0x7f0900d5
			public const int Vernacular_P0_by1230125 = 2131296469;
			
			// aapt resource value: 0x7f09019c
			public const int Vernacular_P0_updated123012539splaylist46 = 2131296668;
			
			// aapt resource value: 0x7f0901b4
			public const int Vernacular_P0_you64example46com = 2131296692;
			
			// aapt resource value: 0x7f09007f
			public const int Vernacular_P1_1230125album = 2131296383;
			
			// aapt resource value: 0x7f090081
			public const int Vernacular_P1_1230125dayago = 2131296385;
			
			// aapt resource value: 0x7f090083
			public const int Vernacular_P1_1230125dayofsubscriptioncreditremaining = 2131296387;
			
			// aapt resource value: 0x7f090096
			public const int Vernacular_P1_1230125hourago = 2131296406;
			
			// aapt resource value: 0x7f09009c
			public const int Vernacular_P1_1230125minuteago = 2131296412;
			
			// aapt resource value: 0x7f09009e
			public const int Vernacular_P1_1230125monthago = 2131296414;
			
			// aapt resource value: 0x7f0900a0
			public const int Vernacular_P1_1230125person = 2131296416;
			
			// aapt resource value: 0x7f0900a2
			public const int Vernacular_P1_1230125playlist = 2131296418;
			
			// aapt resource value: 0x7f0900a8
			public const int Vernacular_P1_1230125secondago = 2131296424;
			
			// aapt resource value: 0x7f0900aa
			public const int Vernacular_P1_1230125song = 2131296426;
			
			// aapt resource value: 0x7f0900b2
			public const int Vernacular_P1_1230125weekago = 2131296434;
			
			// aapt resource value: 0x7f09015f
			public const int Vernacular_P1_Show1230125 = 2131296607;
			
			// aapt resource value: 0x7f09017a
			public const int Vernacular_P1_Synced1230125song = 2131296634;
			
			// aapt resource value: 0x7f09017f
			public const int Vernacular_P1_Syncing1230125song = 2131296639;
			
			// aapt resource value: 0x7f090194
			public const int Vernacular_P1_Unabletosync1230125song = 2131296660;
			
			// aapt resource value: 0x7f0901a7
			public const int Vernacular_P1_Waitingtosync1230125song = 2131296679;
			
			// aapt resource value: 0x7f090051
			public const int about_section_header = 2131296337;
			
			// aapt resource value: 0x7f09004e
			public const int account_section_header = 2131296334;
			
			// aapt resource value: 0x7f090005
			public const int activity = 2131296261;
			
			// aapt resource value: 0x7f090018
			public const int add_to_playlist = 2131296280;
			
			// aapt resource value: 0x7f090009
			public const int album_list = 2131296265;
			
			// aapt resource value: 0x7f090024
			public const int allow = 2131296292;
			
			// aapt resource value: 0x7f090054
			public const int always = 2131296340;
			
			// aapt resource value: 0x7f09000b
			public const int artist_details = 2131296267;
			
			// aapt resource value: 0x7f09000d
			public const int authorize_app = 2131296269;
			
			// aapt resource value: 0x7f090043
			public const int birthdate_button = 2131296323;
			
			// aapt resource value: 0x7f090044
			public const int birthdate_desc = 2131296324;
			
			// aapt resource value: 0x7f090000
			public const int collection = 2131296256;
			
			// aapt resource value: 0x7f09003b
			public const int confirm = 2131296315;
			
			// aapt resource value: 0x7f09003c
			public const int confirm_hint = 2131296316;
			
			// aapt resource value: 0x7f090052
			public const int connection = 2131296338;
			
			// aapt resource value: 0x7f09001f
			public const int continue_text = 2131296287;
			
			// aapt resource value: 0x7f090023
			public const int deny = 2131296291;
			
			// aapt resource value: 0x7f090019
			public const int done = 2131296281;
			
			// aapt resource value: 0x7f09001c
			public const int email = 2131296284;
			
			// aapt resource value: 0x7f090016
			public const int empty = 2131296278;
			
			// aapt resource value: 0x7f09001a
			public const int error = 2131296282;
			
			// aapt resource value: 0x7f090030
			public const int example_email_address = 2131296304;
			
			// aapt resource value: 0x7f090036
			public const int first_name = 2131296310;
			
			// aapt resource value: 0x7f090037
			public const int first_name_hint = 2131296311;
			
			// aapt resource value: 0x7f090021
			public const int followers = 2131296289;
			
			// aapt resource value: 0x7f090022
			public const int following = 2131296290;
			
			// aapt resource value: 0x7f090042
			public const int gender_button = 2131296322;
			
			// aapt resource value: 0x7f090060
			public const int go_online = 2131296352;
			
			// aapt resource value: 0x7f090004
			public const int heavy_rotation = 2131296260;
			
			// aapt resource value: 0x7f09005a
			public const int help = 2131296346;
			
			// aapt resource value: 0x7f090006
			public const int history = 2131296262;
			
			// aapt resource value: 0x7f090047
			public const int home = 2131296327;
			
			// aapt resource value: 0x7f09002a
			public const int intro_list_desc_1 = 2131296298;
			
			// aapt resource value: 0x7f09002c
			public const int intro_list_desc_2 = 2131296300;
			
			// aapt resource value: 0x7f09002e
			public const int intro_list_desc_3 = 2131296302;
			
			// aapt resource value: 0x7f090029
			public const int intro_list_title_1 = 2131296297;
			
			// aapt resource value: 0x7f09002b
			public const int intro_list_title_2 = 2131296299;
			
			// aapt resource value: 0x7f09002d
			public const int intro_list_title_3 = 2131296301;
			
			// aapt resource value: 0x7f090028
			public const int intro_view_description = 2131296296;
			
			// aapt resource value: 0x7f090027
			public const int intro_view_title = 2131296295;
			
			// aapt resource value: 0x7f09000c
			public const int introduction = 2131296268;
			
			// aapt resource value: 0x7f090038
			public const int last_name = 2131296312;
			
			// aapt resource value: 0x7f090039
			public const int last_name_hint = 2131296313;
			
			// aapt resource value: 0x7f09001e
			public const int loading = 2131296286;
			
			// aapt resource value: 0x7f09003d
			public const int location = 2131296317;
			
			// aapt resource value: 0x7f09003e
			public const int location_hint = 2131296318;
			
			// aapt resource value: 0x7f09001b
			public const int login = 2131296283;
			
			// aapt resource value: 0x7f09002f
			public const int login_in_progress = 2131296303;
			
			// aapt resource value: 0x7f090049
			public const int menuitem_reload = 2131296329;
			
			// aapt resource value: 0x7f09004c
			public const int menuitem_search = 2131296332;
			
			// aapt resource value: 0x7f09004a
			public const int menuitem_settings = 2131296330;
			
			// aapt resource value: 0x7f09004b
			public const int menuitem_sync = 2131296331;
			
			// aapt resource value: 0x7f09004f
			public const int network_section_header = 2131296335;
			
			// aapt resource value: 0x7f090055
			public const int never = 2131296341;
			
			// aapt resource value: 0x7f090007
			public const int new_releases = 2131296263;
			
			// aapt resource value: 0x7f090026
			public const int no_external_storage = 2131296294;
			
			// aapt resource value: 0x7f090020
			public const int now_playing = 2131296288;
			
			// aapt resource value: 0x7f090062
			public const int oi_selbevio = 2131296354;
			
			// aapt resource value: 0x7f09001d
			public const int password = 2131296285;
			
			// aapt resource value: 0x7f09003a
			public const int password_hint = 2131296314;
			
			// aapt resource value: 0x7f090048
			public const int play_station = 2131296328;
			
			// aapt resource value: 0x7f090002
			public const int playlists = 2131296258;
			
			// aapt resource value: 0x7f090059
			public const int privacy_policy = 2131296345;
			
			// aapt resource value: 0x7f090003
			public const int queue = 2131296259;
			
			// aapt resource value: 0x7f090061
			public const int selbevio = 2131296353;
			
			// aapt resource value: 0x7f09000f
			public const int recommendations = 2131296271;
			
			// aapt resource value: 0x7f09000e
			public const int recommended = 2131296270;
			
			// aapt resource value: 0x7f09005b
			public const int redeem_gift_card = 2131296347;
			
			// aapt resource value: 0x7f090012
			public const int registration = 2131296274;
			
			// aapt resource value: 0x7f09005f
			public const int retry = 2131296351;
			
			// aapt resource value: 0x7f090045
			public const int save = 2131296325;
			
			// aapt resource value: 0x7f09005d
			public const int search_hint = 2131296349;
			
			// aapt resource value: 0x7f09000a
			public const int search_result_list = 2131296266;
			
			// aapt resource value: 0x7f09005e
			public const int search_settings_description = 2131296350;
			
			// aapt resource value: 0x7f09004d
			public const int settings_title = 2131296333;
			
			// aapt resource value: 0x7f090025
			public const int shuffle = 2131296293;
			
			// aapt resource value: 0x7f090010
			public const int sign_in = 2131296272;
			
			// aapt resource value: 0x7f090011
			public const int sign_up = 2131296273;
			
			// aapt resource value: 0x7f090034
			public const int sign_up_edit_address = 2131296308;
			
			// aapt resource value: 0x7f090033
			public const int sign_up_please_check_email = 2131296307;
			
			// aapt resource value: 0x7f090035
			public const int sign_up_registration_title = 2131296309;
			
			// aapt resource value: 0x7f090032
			public const int sign_up_verify_text = 2131296306;
			
			// aapt resource value: 0x7f090031
			public const int sign_up_verify_title = 2131296305;
			
			// aapt resource value: 0x7f090001
			public const int songs = 2131296257;
			
			// aapt resource value: 0x7f090013
			public const int source = 2131296275;
			
			// aapt resource value: 0x7f090046
			public const int starting_sync = 2131296326;
			
			// aapt resource value: 0x7f090053
			public const int stream_high_quality = 2131296339;
			
			// aapt resource value: 0x7f09005c
			public const int submit_log = 2131296348;
			
			// aapt resource value: 0x7f090017
			public const int sync = 2131296279;
			
			// aapt resource value: 0x7f090057
			public const int sync_automatically = 2131296343;
			
			// aapt resource value: 0x7f090050
			public const int sync_section_header = 2131296336;
			
			// aapt resource value: 0x7f090058
			public const int terms_of_service = 2131296344;
			
			// aapt resource value: 0x7f090008
			public const int top_charts = 2131296264;
			
			// aapt resource value: 0x7f090014
			public const int user = 2131296276;
			
			// aapt resource value: 0x7f09003f
			public const int username = 2131296319;
			
			// aapt resource value: 0x7f090041
			public const int username_desc = 2131296321;
			
			// aapt resource value: 0x7f090040
			public const int username_hint = 2131296320;
			
			// aapt resource value: 0x7f090015
			public const int users_list = 2131296277;
			
			// aapt resource value: 0x7f090056
			public const int wifi_only = 2131296342;

			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private String ()
			{
			}

		}
		
		/// <summary>
		/// Style and theme resources, type 0x0a. An underscore in a name such as Theme_BaseTheme_Oi
		/// stands where the resource name has a dot, because a dot cannot appear in a C#
		/// identifier. Two resource names differing only by dot versus underscore would collide
		/// here.
		/// </summary>
		public class Style
		{
			
			// aapt resource value: 0x7f0a0033
			public const int ActionButtonStyle = 2131361843;
			
			// aapt resource value: 0x7f0a0042
			public const int ActivityStreamTitleStyle = 2131361858;
			
			// aapt resource value: 0x7f0a0044
			public const int ActivityStreamUserLinkStyle = 2131361860;
			
			// aapt resource value: 0x7f0a0043
			public const int ActivityStreamWhenStyle = 2131361859;
			
			// aapt resource value: 0x7f0a0023
			public const int AlbumShadowBackgroundStyle = 2131361827;
			
			// aapt resource value: 0x7f0a0009
			public const int FooterView = 2131361801;
			
			// aapt resource value: 0x7f0a001a
			public const int GridViewItemTextBaseStyle = 2131361818;
			
			// aapt resource value: 0x7f0a004b
			public const int HeavyRotation_columns = 2131361867;
			
			// aapt resource value: 0x7f0a0039
			public const int IntroListContainer = 2131361849;
			
			// aapt resource value: 0x7f0a003c
			public const int IntroListDescription = 2131361852;
			
			// aapt resource value: 0x7f0a003a
			public const int IntroListIcon = 2131361850;
			
			// aapt resource value: 0x7f0a003b
			public const int IntroListTitle = 2131361851;
			
			// aapt resource value: 0x7f0a0015
			public const int ListEmptyLayoutStyle = 2131361813;
			
			// aapt resource value: 0x7f0a0017
			public const int ListEmptyPrimaryTextStyle = 2131361815;
			
			// aapt resource value: 0x7f0a0018
			public const int ListEmptySecondaryTextStyle = 2131361816;
			
			// aapt resource value: 0x7f0a0016
			public const int ListEmptyTextStyle = 2131361814;
			
			// aapt resource value: 0x7f0a0019
			public const int ListErrorButtonStyle = 2131361817;
			
			// aapt resource value: 0x7f0a001d
			public const int ListItemExplicitStyle = 2131361821;
			
			// aapt resource value: 0x7f0a001c
			public const int ListItemNotAvailableStyle = 2131361820;
			
			// aapt resource value: 0x7f0a001e
			public const int ListItemPrimaryTextStyle = 2131361822;
			
			// aapt resource value: 0x7f0a000d
			public const int ListItemProgressBarStyle = 2131361805;
			
			// aapt resource value: 0x7f0a001f
			public const int ListItemSecondaryTextStyle = 2131361823;
			
			// aapt resource value: 0x7f0a0020
			public const int ListItemTertiaryTextStyle = 2131361824;
			
			// aapt resource value: 0x7f0a001b
			public const int ListItemTextBaseStyle = 2131361819;
			
			// aapt resource value: 0x7f0a003f
			public const int ListSectionHeader = 2131361855;
			
			// aapt resource value: 0x7f0a0013
			public const int ListViewStyle = 2131361811;
			
			// aapt resource value: 0x7f0a0032
			public const int NotificationText = 2131361842;
			
			// aapt resource value: 0x7f0a0031
			public const int NotificationTitle = 2131361841;
			
			// aapt resource value: 0x7f0a000b
			public const int PlayerIndeterminateProgressBarStyle = 2131361803;
			
			// aapt resource value: 0x7f0a0021
			public const int PlayerListItemPrimaryTextStyle = 2131361825;
			
			// aapt resource value: 0x7f0a0022
			public const int PlayerListItemSecondaryTextStyle = 2131361826;
			
			// aapt resource value: 0x7f0a0014
			public const int PlayerListViewStyle = 2131361812;
			
			// aapt resource value: 0x7f0a000a
			public const int PlayerProgressBarStyle = 2131361802;
			
			// aapt resource value: 0x7f0a0034
			public const int SelbevioButton = 2131361844;
			
			// aapt resource value: 0x7f0a0037
			public const int SelbevioButton_Borderless = 2131361847;
			
			// aapt resource value: 0x7f0a0035
			public const int SelbevioButton_Grey = 2131361845;
			
			// aapt resource value: 0x7f0a0036
			public const int SelbevioButton_Orange = 2131361846;
			
			// aapt resource value: 0x7f0a0038
			public const int SelbevioButton_Scope = 2131361848;
			
			// aapt resource value: 0x7f0a000e
			public const int SelbevioProgressSpinner = 2131361806;
			
			// aapt resource value: 0x7f0a0010
			public const int SelbevioProgressSpinner_ListProgress = 2131361808;
			
			// aapt resource value: 0x7f0a000f
			public const int SelbevioProgressSpinner_Small = 2131361807;
			
			// aapt resource value: 0x7f0a004d
			public const int SettingsFocusableListItem = 2131361869;
			
			// aapt resource value: 0x7f0a004c
			public const int SettingsListItem = 2131361868;
			
			// aapt resource value: 0x7f0a003e
			public const int SignUpRegistrationEntry = 2131361854;
			
			// aapt resource value: 0x7f0a003d
			public const int SignUpRegistrationLabel = 2131361853;
			
			// aapt resource value: 0x7f0a0024
			public const int SourceHeaderBaseStyle = 2131361828;
			
			// aapt resource value: 0x7f0a0026
			public const int SourceHeaderContainerBaseStyle = 2131361830;
			
			// aapt resource value: 0x7f0a002d
			public const int SourceHeaderContainerDarkStyle = 2131361837;
			
			// aapt resource value: 0x7f0a0029
			public const int SourceHeaderContainerLightStyle = 2131361833;
			
			// aapt resource value: 0x7f0a0030
			public const int SourceHeaderDescriptionDarkStyle = 2131361840;
			
			// aapt resource value: 0x7f0a002c
			public const int SourceHeaderDescriptionLightStyle = 2131361836;
			
			// aapt resource value: 0x7f0a0027
			public const int SourceHeaderImageBaseStyle = 2131361831;
			
			// aapt resource value: 0x7f0a0028
			public const int SourceHeaderMetadataContainerStyle = 2131361832;
			
			// aapt resource value: 0x7f0a002e
			public const int SourceHeaderNameDarkStyle = 2131361838;
			
			// aapt resource value: 0x7f0a002a
			public const int SourceHeaderNameLightStyle = 2131361834;
			
			// aapt resource value: 0x7f0a002f
			public const int SourceHeaderSubtitleDarkStyle = 2131361839;
			
			// aapt resource value: 0x7f0a002b
			public const int SourceHeaderSubtitleLightStyle = 2131361835;
			
			// aapt resource value: 0x7f0a0025
			public const int SourceHeaderTextViewBaseStyle = 2131361829;
			
			// aapt resource value: 0x7f0a0050
			public const int SpringboardItemImage = 2131361872;
			
			// aapt resource value: 0x7f0a004f
			public const int SpringboardItemLayout = 2131361871;
			
			// aapt resource value: 0x7f0a0051
			public const int SpringboardItemText = 2131361873;
			
			// aapt resource value: 0x7f0a004e
			public const int SpringboardTableRow = 2131361870;
			
			// aapt resource value: 0x7f0a000c
			public const int SyncProgressBarStyle = 2131361804;
			
			// aapt resource value: 0x7f0a0052
			public const int Theme_ActionBar = 2131361874;
			
			// aapt resource value: 0x7f0a0053
			public const int Theme_ActionBar_Oi = 2131361875;
			
			// aapt resource value: 0x7f0a0000
			public const int Theme_BaseTheme = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int Theme_BaseTheme_Oi = 2131361793;
			
			// aapt resource value: 0x7f0a0011
			public const int Theme_ListActivity = 2131361809;
			
			// aapt resource value: 0x7f0a0012
			public const int Theme_ListActivity_Oi = 2131361810;
			
			// aapt resource value: 0x7f0a0004
			public const int Theme_NoTitle = 2131361796;
			
			// aapt resource value: 0x7f0a0005
			public const int Theme_NoTitle_Oi = 2131361797;
			
			// aapt resource value: 0x7f0a0002
			public const int Theme_SelbevioPlayer = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int Theme_SelbevioPlayer_Oi = 2131361795;
			
			// aapt resource value: 0x7f0a0006
			public const int Theme_SelbevioSplash = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int Theme_SelbevioSplash_Oi = 2131361799;
			
			// aapt resource value: 0x7f0a0008
			public const int TitleHeaderViewBackground = 2131361800;
			
			// aapt resource value: 0x7f0a0040
			public const int UserInfoTextStyle = 2131361856;
			
			// aapt resource value: 0x7f0a0041
			public const int UserNumericTextStyle = 2131361857;
			
			// aapt resource value: 0x7f0a0049
			public const int WidgetContainer = 2131361865;
			
			// aapt resource value: 0x7f0a004a
			public const int WidgetLogo = 2131361866;
			
			// aapt resource value: 0x7f0a0045
			public const int player_controls = 2131361861;
			
			// aapt resource value: 0x7f0a0047
			public const int player_details_songinfo = 2131361863;
			
			// aapt resource value: 0x7f0a0048
			public const int player_details_songinfo_box = 2131361864;
			
			// aapt resource value: 0x7f0a0046
			public const int player_footer_songinfo = 2131361862;

			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Style ()
			{
			}
		}
		
		/// <summary>
		/// Raw XML resources, type 0x05, such as search and widget configuration files. These are
		/// compiled XML. They are read through the platform's XML resource parser or referenced
		/// from manifest metadata, not opened as plain files.
		/// </summary>
		public class Xml
		{
			
			// aapt resource value: 0x7f050000
			public const int theme_amazon_search_info = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int theme_debug_search_info = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int theme_oi_player_widget_info = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int theme_oi_search_info = 2131034115;
			
			// aapt resource value: 0x7f050004
			public const int theme_selbevio_player_widget_info = 2131034116;
			
			// aapt resource value: 0x7f050005
			public const int theme_selbevio_search_info = 2131034117;
			
			/// <summary>
			/// Private constructor: the class only groups constants and is never instantiated.
			/// </summary>
			private Xml ()
			{
			}
		}
	}
}
