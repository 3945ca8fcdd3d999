#pragma warning disable 1591

namespace EvbeRix
{
	public partial class Resource
	{
		public class Color
		{
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}

			// aapt resource value: 0x7f060000
			public const int BoundaryDenotedNaturePPP = 2131099648;

			// aapt resource value: 0x7f060001
			public const int BoundaryDenotedNatureProtected = 2131099649;
		}

		public class Drawable
		{
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{
			}

			// aapt resource value: 0x7f020000
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;

			// aapt resource value: 0x7f020001
			public const int abc_action_bar_item_background_material = 2130837505;

			// aapt resource value: 0x7f020002
			public const int abc_btn_borderless_material = 2130837506;

			// aapt resource value: 0x7f020003
			public const int abc_btn_check_material = 2130837507;

			// aapt resource value: 0x7f020004
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;

			// aapt resource value: 0x7f020005
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;

			// aapt resource value: 0x7f020006
			public const int abc_btn_colored_material = 2130837510;

			// aapt resource value: 0x7f020007
			public const int abc_btn_default_mtrl_shape = 2130837511;

			// aapt resource value: 0x7f020008
			public const int abc_btn_radio_material = 2130837512;

			// aapt resource value: 0x7f020009
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;

			// aapt resource value: 0x7f02000a
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;

			// aapt resource value: 0x7f02000b
			public const int abc_btn_rating_star_off_mtrl_alpha = 2130837515;

			// aapt resource value: 0x7f02000c
			public const int abc_btn_rating_star_on_mtrl_alpha = 2130837516;

			// aapt resource value: 0x7f02000d
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837517;

			// aapt resource value: 0x7f02000e
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837518;

			// aapt resource value: 0x7f02000f
			public const int abc_cab_background_internal_bg = 2130837519;

			// aapt resource value: 0x7f020010
			public const int abc_cab_background_top_material = 2130837520;

			// aapt resource value: 0x7f020011
			public const int abc_cab_background_top_mtrl_alpha = 2130837521;

			// aapt resource value: 0x7f020012
			public const int abc_control_background_material = 2130837522;

			// aapt resource value: 0x7f020013
			public const int abc_dialog_material_background_dark = 2130837523;

			// aapt resource value: 0x7f020014
			public const int abc_dialog_material_background_light = 2130837524;

			// aapt resource value: 0x7f020015
			public const int abc_edit_text_material = 2130837525;

			// aapt resource value: 0x7f020016
			public const int abc_ic_ab_back_mtrl_am_alpha = 2130837526;

			// aapt resource value: 0x7f020017
			public const int abc_ic_clear_mtrl_alpha = 2130837527;

			// aapt resource value: 0x7f020018
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837528;

			// aapt resource value: 0x7f020019
			public const int abc_ic_go_search_api_mtrl_alpha = 2130837529;

			// aapt resource value: 0x7f02001a
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837530;

			// aapt resource value: 0x7f02001b
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837531;

			// aapt resource value: 0x7f02001c
			public const int abc_ic_menu_moreoverflow_mtrl_alpha = 2130837532;

			// aapt resource value: 0x7f02001d
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837533;

			// aapt resource value: 0x7f02001e
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837534;

			// aapt resource value: 0x7f02001f
			public const int abc_ic_menu_share_mtrl_alpha = 2130837535;

			// aapt resource value: 0x7f020020
			public const int abc_ic_search_api_mtrl_alpha = 2130837536;

			// aapt resource value: 0x7f020021
			public const int abc_ic_voice_search_api_mtrl_alpha = 2130837537;

			// aapt resource value: 0x7f020022
			public const int abc_item_background_holo_dark = 2130837538;

			// aapt resource value: 0x7f020023
			public const int abc_item_background_holo_light = 2130837539;

			// aapt resource value: 0x7f020024
			public const int abc_list_divider_mtrl_alpha = 2130837540;

			// aapt resource value: 0x7f020025
			public const int abc_list_focused_holo = 2130837541;

			// aapt resource value: 0x7f020026
			public const int abc_list_longpressed_holo = 2130837542;

			// aapt resource value: 0x7f020027
			public const int abc_list_pressed_holo_dark = 2130837543;

			// aapt resource value: 0x7f020028
			public const int abc_list_pressed_holo_light = 2130837544;

			// aapt resource value: 0x7f020029
			public const int abc_list_selector_background_transition_holo_dark = 2130837545;

			// aapt resource value: 0x7f02002a
			public const int abc_list_selector_background_transition_holo_light = 2130837546;

			// aapt resource value: 0x7f02002b
			public const int abc_list_selector_disabled_holo_dark = 2130837547;

			// aapt resource value: 0x7f02002c
			public const int abc_list_selector_disabled_holo_light = 2130837548;

			// aapt resource value: 0x7f02002d
			public const int abc_list_selector_holo_dark = 2130837549;

			// aapt resource value: 0x7f02002e
			public const int abc_list_selector_holo_light = 2130837550;

			// aapt resource value: 0x7f02002f
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837551;

			// aapt resource value: 0x7f020030
			public const int abc_popup_background_mtrl_mult = 2130837552;

			// aapt resource value: 0x7f020031
			public const int abc_ratingbar_full_material = 2130837553;

			// aapt resource value: 0x7f020032
			public const int abc_spinner_mtrl_am_alpha = 2130837554;

			// aapt resource value: 0x7f020033
			public const int abc_spinner_textfield_background_material = 2130837555;

			// aapt resource value: 0x7f020034
			public const int abc_switch_thumb_material = 2130837556;

			// aapt resource value: 0x7f020035
			public const int abc_switch_track_mtrl_alpha = 2130837557;

			// aapt resource value: 0x7f020036
			public const int abc_tab_indicator_material = 2130837558;

			// aapt resource value: 0x7f020037
			public const int abc_tab_indicator_mtrl_alpha = 2130837559;

			// aapt resource value: 0x7f020038
			public const int abc_text_cursor_material = 2130837560;

			// aapt resource value: 0x7f020039
			public const int abc_textfield_activated_mtrl_alpha = 2130837561;

			// aapt resource value: 0x7f02003a
			public const int abc_textfield_default_mtrl_alpha = 2130837562;

			// aapt resource value: 0x7f02003b
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837563;

			// aapt resource value: 0x7f02003c
			public const int abc_textfield_search_default_mtrl_alpha = 2130837564;

			// aapt resource value: 0x7f02003d
			public const int abc_textfield_search_material = 2130837565;

			// aapt resource value: 0x7f02003e
			public const int ad16 = 2130837566;

			// aapt resource value: 0x7f02003f
			public const int addphoto = 2130837567;

			// aapt resource value: 0x7f020040
			public const int authbg = 2130837568;

			// aapt resource value: 0x7f020041
			public const int banner = 2130837569;

			// aapt resource value: 0x7f020042
			public const int blankblog = 2130837570;

			// aapt resource value: 0x7f020043
			public const int calendar_bg_selector = 2130837571;

			// aapt resource value: 0x7f020044
			public const int cancel = 2130837572;

			// aapt resource value: 0x7f020045
			public const int cart = 2130837573;

			// aapt resource value: 0x7f020046
			public const int clearmap = 2130837574;

			// aapt resource value: 0x7f020047
			public const int close = 2130837575;

			// aapt resource value: 0x7f020048
			public const int common_full_open_on_phone = 2130837576;

			// aapt resource value: 0x7f020049
			public const int common_ic_googleplayservices = 2130837577;

			// aapt resource value: 0x7f02004a
			public const int common_signin_btn_icon_dark = 2130837578;

			// aapt resource value: 0x7f02004b
			public const int common_signin_btn_icon_disabled_dark = 2130837579;

			// aapt resource value: 0x7f02004c
			public const int common_signin_btn_icon_disabled_focus_dark = 2130837580;

			// aapt resource value: 0x7f02004d
			public const int common_signin_btn_icon_disabled_focus_light = 2130837581;

			// aapt resource value: 0x7f02004e
			public const int common_signin_btn_icon_disabled_light = 2130837582;

			// aapt resource value: 0x7f02004f
			public const int common_signin_btn_icon_focus_dark = 2130837583;

			// aapt resource value: 0x7f020050
			public const int common_signin_btn_icon_focus_light = 2130837584;

			// aapt resource value: 0x7f020051
			public const int common_signin_btn_icon_light = 2130837585;

			// aapt resource value: 0x7f020052
			public const int common_signin_btn_icon_normal_dark = 2130837586;

			// aapt resource value: 0x7f020053
			public const int common_signin_btn_icon_normal_light = 2130837587;

			// aapt resource value: 0x7f020054
			public const int common_signin_btn_icon_pressed_dark = 2130837588;

			// aapt resource value: 0x7f020055
			public const int common_signin_btn_icon_pressed_light = 2130837589;

			// aapt resource value: 0x7f020056
			public const int common_signin_btn_text_dark = 2130837590;

			// aapt resource value: 0x7f020057
			public const int common_signin_btn_text_disabled_dark = 2130837591;

			// aapt resource value: 0x7f020058
			public const int common_signin_btn_text_disabled_focus_dark = 2130837592;

			// aapt resource value: 0x7f020059
			public const int common_signin_btn_text_disabled_focus_light = 2130837593;

			// aapt resource value: 0x7f02005a
			public const int common_signin_btn_text_disabled_light = 2130837594;

			// aapt resource value: 0x7f02005b
			public const int common_signin_btn_text_focus_dark = 2130837595;

			// aapt resource value: 0x7f02005c
			public const int common_signin_btn_text_focus_light = 2130837596;

			// aapt resource value: 0x7f02005d
			public const int common_signin_btn_text_light = 2130837597;

			// aapt resource value: 0x7f02005e
			public const int common_signin_btn_text_normal_dark = 2130837598;

			// aapt resource value: 0x7f02005f
			public const int common_signin_btn_text_normal_light = 2130837599;

			// aapt resource value: 0x7f020060
			public const int common_signin_btn_text_pressed_dark = 2130837600;

			// aapt resource value: 0x7f020061
			public const int common_signin_btn_text_pressed_light = 2130837601;

			// aapt resource value: 0x7f020062
			public const int design_fab_background = 2130837602;

			// aapt resource value: 0x7f020063
			public const int design_snackbar_background = 2130837603;

			// aapt resource value: 0x7f020064
			public const int download = 2130837604;

			// aapt resource value: 0x7f020065
			public const int downloaded = 2130837605;

			// aapt resource value: 0x7f020066
			public const int elevation = 2130837606;

			// aapt resource value: 0x7f020067
			public const int fav = 2130837607;

			// aapt resource value: 0x7f020068
			public const int fb_login = 2130837608;

			// aapt resource value: 0x7f020069
			public const int friend = 2130837609;

			// aapt resource value: 0x7f02006a
			public const int friendadd = 2130837610;

			// aapt resource value: 0x7f02006b
			public const int friendrefresh = 2130837611;

			// aapt resource value: 0x7f02006c
			public const int friendsmenu = 2130837612;

			// aapt resource value: 0x7f02006d
			public const int googleplus = 2130837613;

			// aapt resource value: 0x7f02006e
			public const int hockeyapp_btn_background = 2130837614;

			// aapt resource value: 0x7f02006f
			public const int home = 2130837615;

			// aapt resource value: 0x7f020070
			public const int ic_cast_dark = 2130837616;

			// aapt resource value: 0x7f020071
			public const int ic_cast_disabled_light = 2130837617;

			// aapt resource value: 0x7f020072
			public const int ic_cast_light = 2130837618;

			// aapt resource value: 0x7f020073
			public const int ic_cast_off_light = 2130837619;

			// aapt resource value: 0x7f020074
			public const int ic_cast_on_0_light = 2130837620;

			// aapt resource value: 0x7f020075
			public const int ic_cast_on_1_light = 2130837621;

			// aapt resource value: 0x7f020076
			public const int ic_cast_on_2_light = 2130837622;

			// aapt resource value: 0x7f020077
			public const int ic_cast_on_light = 2130837623;

			// aapt resource value: 0x7f020078
			public const int ic_errorstatus = 2130837624;

			// aapt resource value: 0x7f020079
			public const int ic_media_pause = 2130837625;

			// aapt resource value: 0x7f02007a
			public const int ic_media_play = 2130837626;

			// aapt resource value: 0x7f02007b
			public const int ic_media_route_disabled_mono_dark = 2130837627;

			// aapt resource value: 0x7f02007c
			public const int ic_media_route_off_mono_dark = 2130837628;

			// aapt resource value: 0x7f02007d
			public const int ic_media_route_on_0_mono_dark = 2130837629;

			// aapt resource value: 0x7f02007e
			public const int ic_media_route_on_1_mono_dark = 2130837630;

			// aapt resource value: 0x7f02007f
			public const int ic_media_route_on_2_mono_dark = 2130837631;

			// aapt resource value: 0x7f020080
			public const int ic_media_route_on_mono_dark = 2130837632;

			// aapt resource value: 0x7f020081
			public const int ic_pause_dark = 2130837633;

			// aapt resource value: 0x7f020082
			public const int ic_pause_light = 2130837634;

			// aapt resource value: 0x7f020083
			public const int ic_play_dark = 2130837635;

			// aapt resource value: 0x7f020084
			public const int ic_play_light = 2130837636;

			// aapt resource value: 0x7f020085
			public const int ic_setting_dark = 2130837637;

			// aapt resource value: 0x7f020086
			public const int ic_setting_light = 2130837638;

			// aapt resource value: 0x7f020087
			public const int ic_successstatus = 2130837639;

			// aapt resource value: 0x7f020088
			public const int icon = 2130837640;

			// aapt resource value: 0x7f020089
			public const int info = 2130837641;

			// aapt resource value: 0x7f02008a
			public const int infosmall = 2130837642;

			// aapt resource value: 0x7f02008b
			public const int layers = 2130837643;

			// aapt resource value: 0x7f02008c
			public const int legend = 2130837644;

			// aapt resource value: 0x7f02008d
			public const int less = 2130837645;

			// aapt resource value: 0x7f02008e
			public const int link = 2130837646;

			// aapt resource value: 0x7f02008f
			public const int list = 2130837647;

			// aapt resource value: 0x7f020090
			public const int livetracking = 2130837648;

			// aapt resource value: 0x7f020091
			public const int menucatalog = 2130837649;

			// aapt resource value: 0x7f020092
			public const int menudelete = 2130837650;

			// aapt resource value: 0x7f020093
			public const int menuedit = 2130837651;

			// aapt resource value: 0x7f020094
			public const int menugalleria = 2130837652;

			// aapt resource value: 0x7f020095
			public const int menuhelp = 2130837653;

			// aapt resource value: 0x7f020096
			public const int menuinfo = 2130837654;

			// aapt resource value: 0x7f020097
			public const int menulicense = 2130837655;

			// aapt resource value: 0x7f020098
			public const int menumail = 2130837656;

			// aapt resource value: 0x7f020099
			public const int menumapupdate = 2130837657;

			// aapt resource value: 0x7f02009a
			public const int menuoffline = 2130837658;

			// aapt resource value: 0x7f02009b
			public const int menuprivacy = 2130837659;

			// aapt resource value: 0x7f02009c
			public const int menuterms = 2130837660;

			// aapt resource value: 0x7f02009d
			public const int more = 2130837661;

			// aapt resource value: 0x7f02009e
			public const int mr_ic_cast_dark = 2130837662;

			// aapt resource value: 0x7f02009f
			public const int mr_ic_cast_light = 2130837663;

			// aapt resource value: 0x7f0200a0
			public const int mr_ic_media_route_connecting_mono_dark = 2130837664;

			// aapt resource value: 0x7f0200a1
			public const int mr_ic_media_route_connecting_mono_light = 2130837665;

			// aapt resource value: 0x7f0200a2
			public const int mr_ic_media_route_mono_dark = 2130837666;

			// aapt resource value: 0x7f0200a3
			public const int mr_ic_media_route_mono_light = 2130837667;

			// aapt resource value: 0x7f0200a4
			public const int mr_ic_pause_dark = 2130837668;

			// aapt resource value: 0x7f0200a5
			public const int mr_ic_pause_light = 2130837669;

			// aapt resource value: 0x7f0200a6
			public const int mr_ic_play_dark = 2130837670;

			// aapt resource value: 0x7f0200a7
			public const int mr_ic_play_light = 2130837671;

			// aapt resource value: 0x7f0200a8
			public const int mr_ic_settings_dark = 2130837672;

			// aapt resource value: 0x7f0200a9
			public const int mr_ic_settings_light = 2130837673;

			// aapt resource value: 0x7f0200aa
			public const int phone = 2130837674;

			// aapt resource value: 0x7f0200ab
			public const int photoalbum = 2130837675;

			// aapt resource value: 0x7f0200ac
			public const int plus = 2130837676;

			// aapt resource value: 0x7f0200ad
			public const int profile = 2130837677;

			// aapt resource value: 0x7f0200ae
			public const int refresh = 2130837678;

			// aapt resource value: 0x7f0200af
			public const int roundedbg = 2130837679;

			// aapt resource value: 0x7f0200b0
			public const int roundedbgdark = 2130837680;

			// aapt resource value: 0x7f0200b1
			public const int routes = 2130837681;

			// aapt resource value: 0x7f0200b2
			public const int search = 2130837682;

			// aapt resource value: 0x7f0200b3
			public const int searchattractions = 2130837683;

			// aapt resource value: 0x7f0200b4
			public const int searchbikeshop = 2130837684;

			// aapt resource value: 0x7f0200b5
			public const int searchcamping = 2130837685;

			// aapt resource value: 0x7f0200b6
			public const int searchfood = 2130837686;

			// aapt resource value: 0x7f0200b7
			public const int searchgoogle = 2130837687;

			// aapt resource value: 0x7f0200b8
			public const int searchhazards = 2130837688;

			// aapt resource value: 0x7f0200b9
			public const int searchlodging = 2130837689;

			// aapt resource value: 0x7f0200ba
			public const int searchsubcat_alt = 2130837690;

			// aapt resource value: 0x7f0200bb
			public const int searchsubcat_as = 2130837691;

			// aapt resource value: 0x7f0200bc
			public const int searchsubcat_b_b = 2130837692;

			// aapt resource value: 0x7f0200bd
			public const int searchsubcat_bs = 2130837693;

			// aapt resource value: 0x7f0200be
			public const int searchsubcat_cg = 2130837694;

			// aapt resource value: 0x7f0200bf
			public const int searchsubcat_coc = 2130837695;

			// aapt resource value: 0x7f0200c0
			public const int searchsubcat_col = 2130837696;

			// aapt resource value: 0x7f0200c1
			public const int searchsubcat_cs = 2130837697;

			// aapt resource value: 0x7f0200c2
			public const int searchsubcat_flashflood = 2130837698;

			// aapt resource value: 0x7f0200c3
			public const int searchsubcat_freezingrain = 2130837699;

			// aapt resource value: 0x7f0200c4
			public const int searchsubcat_g = 2130837700;

			// aapt resource value: 0x7f0200c5
			public const int searchsubcat_heavysnow = 2130837701;

			// aapt resource value: 0x7f0200c6
			public const int searchsubcat_hos = 2130837702;

			// aapt resource value: 0x7f0200c7
			public const int searchsubcat_lib = 2130837703;

			// aapt resource value: 0x7f0200c8
			public const int searchsubcat_ls = 2130837704;

			// aapt resource value: 0x7f0200c9
			public const int searchsubcat_m = 2130837705;

			// aapt resource value: 0x7f0200ca
			public const int searchsubcat_main = 2130837706;

			// aapt resource value: 0x7f0200cb
			public const int searchsubcat_ns = 2130837707;

			// aapt resource value: 0x7f0200cc
			public const int searchsubcat_poi = 2130837708;

			// aapt resource value: 0x7f0200cd
			public const int searchsubcat_r = 2130837709;

			// aapt resource value: 0x7f0200ce
			public const int searchsubcat_rs = 2130837710;

			// aapt resource value: 0x7f0200cf
			public const int searchsubcat_thunderstorms = 2130837711;

			// aapt resource value: 0x7f0200d0
			public const int searchsubcat_wildfire = 2130837712;

			// aapt resource value: 0x7f0200d1
			public const int searchsubcat_wind_high = 2130837713;

			// aapt resource value: 0x7f0200d2
			public const int searchsubcat_wind_low = 2130837714;

			// aapt resource value: 0x7f0200d3
			public const int searchsubcat_wind_med = 2130837715;

			// aapt resource value: 0x7f0200d4
			public const int searchtown = 2130837716;

			// aapt resource value: 0x7f0200d5
			public const int searchwind = 2130837717;

			// aapt resource value: 0x7f0200d6
			public const int services = 2130837718;

			// aapt resource value: 0x7f0200d7
			public const int settings = 2130837719;

			// aapt resource value: 0x7f0200d8
			public const int share = 2130837720;

			// aapt resource value: 0x7f0200d9
			public const int slideout = 2130837721;

			// aapt resource value: 0x7f0200da
			public const int splash = 2130837722;

			// aapt resource value: 0x7f0200db
			public const int splash_centered = 2130837723;

			// aapt resource value: 0x7f0200dc
			public const int staticpicmedium = 2130837724;

			// aapt resource value: 0x7f0200dd
			public const int staticpicsmall = 2130837725;

			// aapt resource value: 0x7f0200de
			public const int tourlistadventure = 2130837726;

			// aapt resource value: 0x7f0200df
			public const int tourlistdownloaded = 2130837727;

			// aapt resource value: 0x7f0200e0
			public const int tourlistevent = 2130837728;

			// aapt resource value: 0x7f0200e1
			public const int tourlistfavorite = 2130837729;

			// aapt resource value: 0x7f0200e2
			public const int tourlistfind = 2130837730;

			// aapt resource value: 0x7f0200e3
			public const int tourlistnew = 2130837731;

			// aapt resource value: 0x7f0200e4
			public const int tourlistpersonal = 2130837732;

			// aapt resource value: 0x7f0200e5
			public const int tourlistpublic = 2130837733;

			// aapt resource value: 0x7f0200e6
			public const int unfav = 2130837734;

			// aapt resource value: 0x7f0200e7
			public const int weather_01d = 2130837735;

			// aapt resource value: 0x7f0200e8
			public const int weather_01n = 2130837736;

			// aapt resource value: 0x7f0200e9
			public const int weather_02d = 2130837737;

			// aapt resource value: 0x7f0200ea
			public const int weather_02n = 2130837738;

			// aapt resource value: 0x7f0200eb
			public const int weather_03d = 2130837739;

			// aapt resource value: 0x7f0200ec
			public const int weather_03n = 2130837740;

			// aapt resource value: 0x7f0200ed
			public const int weather_04d = 2130837741;

			// aapt resource value: 0x7f0200ee
			public const int weather_04n = 2130837742;

			// aapt resource value: 0x7f0200ef
			public const int weather_09d = 2130837743;

			// aapt resource value: 0x7f0200f0
			public const int weather_09n = 2130837744;

			// aapt resource value: 0x7f0200f1
			public const int weather_10d = 2130837745;

			// aapt resource value: 0x7f0200f2
			public const int weather_10n = 2130837746;

			// aapt resource value: 0x7f0200f3
			public const int weather_11d = 2130837747;

			// aapt resource value: 0x7f0200f4
			public const int weather_11n = 2130837748;

			// aapt resource value: 0x7f0200f5
			public const int weather_13d = 2130837749;

			// aapt resource value: 0x7f0200f6
			public const int weather_13n = 2130837750;

			// aapt resource value: 0x7f0200f7
			public const int weather_50d = 2130837751;

			// aapt resource value: 0x7f0200f8
			public const int weather_50n = 2130837752;

			// aapt resource value: 0x7f0200f9
			public const int wizardback = 2130837753;

			// aapt resource value: 0x7f0200fa
			public const int wizardnext = 2130837754;

			// aapt resource value: 0x7f0200fb
			public const int notification_template_icon_bg = 2130837755;

			// aapt resource value: 0x7f0200fc
			public const int defaultpic = 2130837756;
		}

		public class Id
		{
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}

			// aapt resource value: 0x7f0c00ae
			public const int action0 = 2131493038;

			// aapt resource value: 0x7f0c005a
			public const int action_bar = 2131492954;

			// aapt resource value: 0x7f0c0000
			public const int action_bar_activity_content = 2131492864;

			// aapt resource value: 0x7f0c0059
			public const int action_bar_container = 2131492953;

			// aapt resource value: 0x7f0c0055
			public const int action_bar_root = 2131492949;

			// aapt resource value: 0x7f0c0001
			public const int action_bar_spinner = 2131492865;

			// aapt resource value: 0x7f0c003e
			public const int action_bar_subtitle = 2131492926;

			// aapt resource value: 0x7f0c003d
			public const int action_bar_title = 2131492925;

			// aapt resource value: 0x7f0c005b
			public const int action_context_bar = 2131492955;

			// aapt resource value: 0x7f0c00b2
			public const int action_divider = 2131493042;

			// aapt resource value: 0x7f0c0002
			public const int action_menu_divider = 2131492866;

			// aapt resource value: 0x7f0c0003
			public const int action_menu_presenter = 2131492867;

			// aapt resource value: 0x7f0c0057
			public const int action_mode_bar = 2131492951;

			// aapt resource value: 0x7f0c0056
			public const int action_mode_bar_stub = 2131492950;

			// aapt resource value: 0x7f0c003f
			public const int action_mode_close_button = 2131492927;

			// aapt resource value: 0x7f0c0040
			public const int activity_chooser_view_content = 2131492928;

			// aapt resource value: 0x7f0c000f
			public const int adjust_height = 2131492879;

			// aapt resource value: 0x7f0c0010
			public const int adjust_width = 2131492880;

			// aapt resource value: 0x7f0c004a
			public const int alertTitle = 2131492938;

			// aapt resource value: 0x7f0c0021
			public const int always = 2131492897;

			// aapt resource value: 0x7f0c00a6
			public const int art = 2131493030;

			// aapt resource value: 0x7f0c0073
			public const int axisLayout = 2131492979;

			// aapt resource value: 0x7f0c001e
			public const int beginning = 2131492894;

			// aapt resource value: 0x7f0c002d
			public const int bottom = 2131492909;

			// aapt resource value: 0x7f0c0050
			public const int buttonPanel = 2131492944;

			// aapt resource value: 0x7f0c008c
			public const int button_add_response = 2131493004;

			// aapt resource value: 0x7f0c0087
			public const int button_attachment = 2131492999;

			// aapt resource value: 0x7f0c0091
			public const int button_login = 2131493009;

			// aapt resource value: 0x7f0c008d
			public const int button_refresh = 2131493005;

			// aapt resource value: 0x7f0c0088
			public const int button_send = 2131493000;

			// aapt resource value: 0x7f0c0095
			public const int button_update = 2131493013;

			// aapt resource value: 0x7f0c00ab
			public const int buttons = 2131493035;

			// aapt resource value: 0x7f0c009f
			public const int calendar_grid = 2131493023;

			// aapt resource value: 0x7f0c0069
			public const int calendar_view = 2131492969;

			// aapt resource value: 0x7f0c00af
			public const int cancel_action = 2131493039;

			// aapt resource value: 0x7f0c002e
			public const int center = 2131492910;

			// aapt resource value: 0x7f0c002f
			public const int center_horizontal = 2131492911;

			// aapt resource value: 0x7f0c0030
			public const int center_vertical = 2131492912;

			// aapt resource value: 0x7f0c006e
			public const int chartAreaLayout = 2131492974;

			// aapt resource value: 0x7f0c006d
			public const int chartTitle = 2131492973;

			// aapt resource value: 0x7f0c0052
			public const int checkbox = 2131492946;

			// aapt resource value: 0x7f0c00b5
			public const int chronometer = 2131493045;

			// aapt resource value: 0x7f0c0036
			public const int clip_horizontal = 2131492918;

			// aapt resource value: 0x7f0c0037
			public const int clip_vertical = 2131492919;

			// aapt resource value: 0x7f0c0022
			public const int collapseActionView = 2131492898;

			// aapt resource value: 0x7f0c004b
			public const int contentPanel = 2131492939;

			// aapt resource value: 0x7f0c004f
			public const int custom = 2131492943;

			// aapt resource value: 0x7f0c004e
			public const int customPanel = 2131492942;

			// aapt resource value: 0x7f0c0072
			public const int dataMarkerLayout = 2131492978;

			// aapt resource value: 0x7f0c0058
			public const int decor_content_parent = 2131492952;

			// aapt resource value: 0x7f0c0043
			public const int default_activity_button = 2131492931;

			// aapt resource value: 0x7f0c00a5
			public const int default_control_frame = 2131493029;

			// aapt resource value: 0x7f0c0013
			public const int disableHome = 2131492883;

			// aapt resource value: 0x7f0c00ac
			public const int disconnect = 2131493036;

			// aapt resource value: 0x7f0c005c
			public const int edit_query = 2131492956;

			// aapt resource value: 0x7f0c001f
			public const int end = 2131492895;

			// aapt resource value: 0x7f0c00ba
			public const int end_padder = 2131493050;

			// aapt resource value: 0x7f0c0027
			public const int enterAlways = 2131492903;

			// aapt resource value: 0x7f0c0028
			public const int enterAlwaysCollapsed = 2131492904;

			// aapt resource value: 0x7f0c0029
			public const int exitUntilCollapsed = 2131492905;

			// aapt resource value: 0x7f0c0041
			public const int expand_activities_button = 2131492929;

			// aapt resource value: 0x7f0c0051
			public const int expanded_menu = 2131492945;

			// aapt resource value: 0x7f0c0038
			public const int fill = 2131492920;

			// aapt resource value: 0x7f0c0039
			public const int fill_horizontal = 2131492921;

			// aapt resource value: 0x7f0c0031
			public const int fill_vertical = 2131492913;

			// aapt resource value: 0x7f0c003b
			public const int @fixed = 2131492923;

			// aapt resource value: 0x7f0c006f
			public const int gridLineLayout = 2131492975;

			// aapt resource value: 0x7f0c0004
			public const int home = 2131492868;

			// aapt resource value: 0x7f0c0014
			public const int homeAsUp = 2131492884;

			// aapt resource value: 0x7f0c000a
			public const int hybrid = 2131492874;

			// aapt resource value: 0x7f0c0045
			public const int icon = 2131492933;

			// aapt resource value: 0x7f0c0078
			public const int iconView = 2131492984;

			// aapt resource value: 0x7f0c0023
			public const int ifRoom = 2131492899;

			// aapt resource value: 0x7f0c0042
			public const int image = 2131492930;

			// aapt resource value: 0x7f0c00b9
			public const int info = 2131493049;

			// aapt resource value: 0x7f0c0083
			public const int input_email = 2131492995;

			// aapt resource value: 0x7f0c0085
			public const int input_message = 2131492997;

			// aapt resource value: 0x7f0c0082
			public const int input_name = 2131492994;

			// aapt resource value: 0x7f0c0090
			public const int input_password = 2131493008;

			// aapt resource value: 0x7f0c0084
			public const int input_subject = 2131492996;

			// aapt resource value: 0x7f0c0079
			public const int label = 2131492985;

			// aapt resource value: 0x7f0c0097
			public const int label_author = 2131493015;

			// aapt resource value: 0x7f0c0098
			public const int label_date = 2131493016;

			// aapt resource value: 0x7f0c008a
			public const int label_last_updated = 2131493002;

			// aapt resource value: 0x7f0c007f
			public const int label_message = 2131492991;

			// aapt resource value: 0x7f0c0099
			public const int label_text = 2131493017;

			// aapt resource value: 0x7f0c0093
			public const int label_title = 2131493011;

			// aapt resource value: 0x7f0c0094
			public const int label_version = 2131493012;

			// aapt resource value: 0x7f0c0032
			public const int left = 2131492914;

			// aapt resource value: 0x7f0c006b
			public const int left_arrow = 2131492971;

			// aapt resource value: 0x7f0c0075
			public const int legendHeader = 2131492981;

			// aapt resource value: 0x7f0c0077
			public const int legendItemsLayout = 2131492983;

			// aapt resource value: 0x7f0c0076
			public const int legendScrollView = 2131492982;

			// aapt resource value: 0x7f0c0074
			public const int legendViewGroup = 2131492980;

			// aapt resource value: 0x7f0c00b3
			public const int line1 = 2131493043;

			// aapt resource value: 0x7f0c00b7
			public const int line3 = 2131493047;

			// aapt resource value: 0x7f0c0011
			public const int listMode = 2131492881;

			// aapt resource value: 0x7f0c009a
			public const int list_attachments = 2131493018;

			// aapt resource value: 0x7f0c008e
			public const int list_feedback_messages = 2131493006;

			// aapt resource value: 0x7f0c0044
			public const int list_item = 2131492932;

			// aapt resource value: 0x7f0c009d
			public const int loadingImage = 2131493021;

			// aapt resource value: 0x7f0c009b
			public const int loadingProgressBar = 2131493019;

			// aapt resource value: 0x7f0c009e
			public const int loadingProgressWheel = 2131493022;

			// aapt resource value: 0x7f0c00b1
			public const int media_actions = 2131493041;

			// aapt resource value: 0x7f0c00a4
			public const int media_route_control_frame = 2131493028;

			// aapt resource value: 0x7f0c00a0
			public const int media_route_list = 2131493024;

			// aapt resource value: 0x7f0c00a9
			public const int media_route_volume_layout = 2131493033;

			// aapt resource value: 0x7f0c00aa
			public const int media_route_volume_slider = 2131493034;

			// aapt resource value: 0x7f0c007b
			public const int menulistrow_icon = 2131492987;

			// aapt resource value: 0x7f0c007c
			public const int menulistrow_label = 2131492988;

			// aapt resource value: 0x7f0c007a
			public const int menulistrow_row = 2131492986;

			// aapt resource value: 0x7f0c0020
			public const int middle = 2131492896;

			// aapt resource value: 0x7f0c003a
			public const int mini = 2131492922;

			// aapt resource value: 0x7f0c0019
			public const int multiply = 2131492889;

			// aapt resource value: 0x7f0c0024
			public const int never = 2131492900;

			// aapt resource value: 0x7f0c000b
			public const int none = 2131492875;

			// aapt resource value: 0x7f0c000c
			public const int normal = 2131492876;

			// aapt resource value: 0x7f0c002b
			public const int parallax = 2131492907;

			// aapt resource value: 0x7f0c0047
			public const int parentPanel = 2131492935;

			// aapt resource value: 0x7f0c002c
			public const int pin = 2131492908;

			// aapt resource value: 0x7f0c00a7
			public const int play_pause = 2131493031;

			// aapt resource value: 0x7f0c00bb
			public const int previewlist_row = 2131493051;

			// aapt resource value: 0x7f0c00be
			public const int previewlist_row_desc = 2131493054;

			// aapt resource value: 0x7f0c00bd
			public const int previewlist_row_name = 2131493053;

			// aapt resource value: 0x7f0c00bc
			public const int previewlist_row_preview = 2131493052;

			// aapt resource value: 0x7f0c0005
			public const int progress_circular = 2131492869;

			// aapt resource value: 0x7f0c0006
			public const int progress_horizontal = 2131492870;

			// aapt resource value: 0x7f0c0054
			public const int radio = 2131492948;

			// aapt resource value: 0x7f0c0033
			public const int right = 2131492915;

			// aapt resource value: 0x7f0c006a
			public const int right_arrow = 2131492970;

			// aapt resource value: 0x7f0c006c
			public const int rootLayout = 2131492972;

			// aapt resource value: 0x7f0c00a2
			public const int route_name = 2131493026;

			// aapt resource value: 0x7f0c000d
			public const int satellite = 2131492877;

			// aapt resource value: 0x7f0c001a
			public const int screen = 2131492890;

			// aapt resource value: 0x7f0c002a
			public const int scroll = 2131492906;

			// aapt resource value: 0x7f0c004c
			public const int scrollView = 2131492940;

			// aapt resource value: 0x7f0c003c
			public const int scrollable = 2131492924;

			// aapt resource value: 0x7f0c005e
			public const int search_badge = 2131492958;

			// aapt resource value: 0x7f0c005d
			public const int search_bar = 2131492957;

			// aapt resource value: 0x7f0c005f
			public const int search_button = 2131492959;

			// aapt resource value: 0x7f0c0064
			public const int search_close_btn = 2131492964;

			// aapt resource value: 0x7f0c0060
			public const int search_edit_frame = 2131492960;

			// aapt resource value: 0x7f0c0066
			public const int search_go_btn = 2131492966;

			// aapt resource value: 0x7f0c0061
			public const int search_mag_icon = 2131492961;

			// aapt resource value: 0x7f0c0062
			public const int search_plate = 2131492962;

			// aapt resource value: 0x7f0c0063
			public const int search_src_text = 2131492963;

			// aapt resource value: 0x7f0c0067
			public const int search_voice_btn = 2131492967;

			// aapt resource value: 0x7f0c0068
			public const int select_dialog_listview = 2131492968;

			// aapt resource value: 0x7f0c0071
			public const int seriesLayout = 2131492977;

			// aapt resource value: 0x7f0c00a3
			public const int settings = 2131493027;

			// aapt resource value: 0x7f0c0053
			public const int shortcut = 2131492947;

			// aapt resource value: 0x7f0c0015
			public const int showCustom = 2131492885;

			// aapt resource value: 0x7f0c0016
			public const int showHome = 2131492886;

			// aapt resource value: 0x7f0c0017
			public const int showTitle = 2131492887;

			// aapt resource value: 0x7f0c007e
			public const int snackbar_action = 2131492990;

			// aapt resource value: 0x7f0c007d
			public const int snackbar_text = 2131492989;

			// aapt resource value: 0x7f0c0007
			public const int split_action_bar = 2131492871;

			// aapt resource value: 0x7f0c001b
			public const int src_atop = 2131492891;

			// aapt resource value: 0x7f0c001c
			public const int src_in = 2131492892;

			// aapt resource value: 0x7f0c001d
			public const int src_over = 2131492893;

			// aapt resource value: 0x7f0c0034
			public const int start = 2131492916;

			// aapt resource value: 0x7f0c00b0
			public const int status_bar_latest_event_content = 2131493040;

			// aapt resource value: 0x7f0c00ad
			public const int stop = 2131493037;

			// aapt resource value: 0x7f0c0070
			public const int stripLinesLayout = 2131492976;

			// aapt resource value: 0x7f0c0065
			public const int submit_area = 2131492965;

			// aapt resource value: 0x7f0c00a8
			public const int subtitle = 2131493032;

			// aapt resource value: 0x7f0c0012
			public const int tabMode = 2131492882;

			// aapt resource value: 0x7f0c000e
			public const int terrain = 2131492878;

			// aapt resource value: 0x7f0c00b8
			public const int text = 2131493048;

			// aapt resource value: 0x7f0c00b6
			public const int text2 = 2131493046;

			// aapt resource value: 0x7f0c004d
			public const int textSpacerNoButtons = 2131492941;

			// aapt resource value: 0x7f0c009c
			public const int textViewStatus = 2131493020;

			// aapt resource value: 0x7f0c008f
			public const int text_headline = 2131493007;

			// aapt resource value: 0x7f0c00b4
			public const int time = 2131493044;

			// aapt resource value: 0x7f0c0046
			public const int title = 2131492934;

			// aapt resource value: 0x7f0c00a1
			public const int title_bar = 2131493025;

			// aapt resource value: 0x7f0c0049
			public const int title_template = 2131492937;

			// aapt resource value: 0x7f0c0035
			public const int top = 2131492917;

			// aapt resource value: 0x7f0c0048
			public const int topPanel = 2131492936;

			// aapt resource value: 0x7f0c0008
			public const int up = 2131492872;

			// aapt resource value: 0x7f0c0018
			public const int useLogo = 2131492888;

			// aapt resource value: 0x7f0c0092
			public const int view_header = 2131493010;

			// aapt resource value: 0x7f0c0009
			public const int view_offset_helper = 2131492873;

			// aapt resource value: 0x7f0c0096
			public const int web_update_details = 2131493014;

			// aapt resource value: 0x7f0c0025
			public const int withText = 2131492901;

			// aapt resource value: 0x7f0c0026
			public const int wrap_content = 2131492902;

			// aapt resource value: 0x7f0c0086
			public const int wrapper_attachments = 2131492998;

			// aapt resource value: 0x7f0c0081
			public const int wrapper_feedback = 2131492993;

			// aapt resource value: 0x7f0c0080
			public const int wrapper_feedback_scroll = 2131492992;

			// aapt resource value: 0x7f0c0089
			public const int wrapper_messages = 2131493001;

			// aapt resource value: 0x7f0c008b
			public const int wrapper_messages_buttons = 2131493003;

			// aapt resource value: 0x7f0c00bf
			public const int Name = 2131493055;

			// aapt resource value: 0x7f0c00c0
			public const int Description = 2131493056;

			// aapt resource value: 0x7f0c00c1
			public const int Icon = 2131493057;
		}

		public class Integer
		{
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer()
			{
			}

			// aapt resource value: 0x7f080002
			public const int abc_config_activityDefaultDur = 2131230722;

			// aapt resource value: 0x7f080003
			public const int abc_config_activityShortDur = 2131230723;

			// aapt resource value: 0x7f080001
			public const int abc_max_action_buttons = 2131230721;

			// aapt resource value: 0x7f080004
			public const int cancel_button_image_alpha = 2131230724;

			// aapt resource value: 0x7f080006
			public const int design_snackbar_text_max_lines = 2131230726;

			// aapt resource value: 0x7f080000
			public const int google_play_services_version = 2131230720;

			// aapt resource value: 0x7f080005
			public const int status_bar_notification_info_maxnum = 2131230725;
		}

		public class Layout
		{
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}

			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;

			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;

			// aapt resource value: 0x7f030002
			public const int abc_action_bar_view_list_nav_layout = 2130903042;

			// aapt resource value: 0x7f030003
			public const int abc_action_menu_item_layout = 2130903043;

			// aapt resource value: 0x7f030004
			public const int abc_action_menu_layout = 2130903044;

			// aapt resource value: 0x7f030005
			public const int abc_action_mode_bar = 2130903045;

			// aapt resource value: 0x7f030006
			public const int abc_action_mode_close_item_material = 2130903046;

			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view = 2130903047;

			// aapt resource value: 0x7f030008
			public const int abc_activity_chooser_view_list_item = 2130903048;

			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;

			// aapt resource value: 0x7f03000a
			public const int abc_dialog_title_material = 2130903050;

			// aapt resource value: 0x7f03000b
			public const int abc_expanded_menu_layout = 2130903051;

			// aapt resource value: 0x7f03000c
			public const int abc_list_menu_item_checkbox = 2130903052;

			// aapt resource value: 0x7f03000d
			public const int abc_list_menu_item_icon = 2130903053;

			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_layout = 2130903054;

			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_radio = 2130903055;

			// aapt resource value: 0x7f030010
			public const int abc_popup_menu_item_layout = 2130903056;

			// aapt resource value: 0x7f030011
			public const int abc_screen_content_include = 2130903057;

			// aapt resource value: 0x7f030012
			public const int abc_screen_simple = 2130903058;

			// aapt resource value: 0x7f030013
			public const int abc_screen_simple_overlay_action_mode = 2130903059;

			// aapt resource value: 0x7f030014
			public const int abc_screen_toolbar = 2130903060;

			// aapt resource value: 0x7f030015
			public const int abc_search_dropdown_item_icons_2line = 2130903061;

			// aapt resource value: 0x7f030016
			public const int abc_search_view = 2130903062;

			// aapt resource value: 0x7f030017
			public const int abc_select_dialog_material = 2130903063;

			// aapt resource value: 0x7f030018
			public const int calendar_pager_layout = 2130903064;

			// aapt resource value: 0x7f030019
			public const int calendar_picker = 2130903065;

			// aapt resource value: 0x7f03001a
			public const int chart_layout = 2130903066;

			// aapt resource value: 0x7f03001b
			public const int chart_legend = 2130903067;

			// aapt resource value: 0x7f03001c
			public const int chart_legend_item = 2130903068;

			// aapt resource value: 0x7f03001d
			public const int custommenulist_row = 2130903069;

			// aapt resource value: 0x7f03001e
			public const int design_layout_snackbar = 2130903070;

			// aapt resource value: 0x7f03001f
			public const int design_layout_snackbar_include = 2130903071;

			// aapt resource value: 0x7f030020
			public const int design_layout_tab_icon = 2130903072;

			// aapt resource value: 0x7f030021
			public const int design_layout_tab_text = 2130903073;

			// aapt resource value: 0x7f030022
			public const int design_navigation_item = 2130903074;

			// aapt resource value: 0x7f030023
			public const int design_navigation_item_header = 2130903075;

			// aapt resource value: 0x7f030024
			public const int design_navigation_item_separator = 2130903076;

			// aapt resource value: 0x7f030025
			public const int design_navigation_item_subheader = 2130903077;

			// aapt resource value: 0x7f030026
			public const int design_navigation_menu = 2130903078;

			// aapt resource value: 0x7f030027
			public const int dialog = 2130903079;

			// aapt resource value: 0x7f030028
			public const int hockeyapp_activity_expiry_info = 2130903080;

			// aapt resource value: 0x7f030029
			public const int hockeyapp_activity_feedback = 2130903081;

			// aapt resource value: 0x7f03002a
			public const int hockeyapp_activity_login = 2130903082;

			// aapt resource value: 0x7f03002b
			public const int hockeyapp_activity_update = 2130903083;

			// aapt resource value: 0x7f03002c
			public const int hockeyapp_fragment_update = 2130903084;

			// aapt resource value: 0x7f03002d
			public const int hockeyapp_view_feedback_message = 2130903085;

			// aapt resource value: 0x7f03002e
			public const int loading = 2130903086;

			// aapt resource value: 0x7f03002f
			public const int loadingimage = 2130903087;

			// aapt resource value: 0x7f030030
			public const int loadingprogress = 2130903088;

			// aapt resource value: 0x7f030031
			public const int month = 2130903089;

			// aapt resource value: 0x7f030032
			public const int mr_media_route_chooser_dialog = 2130903090;

			// aapt resource value: 0x7f030033
			public const int mr_media_route_controller_material_dialog_b = 2130903091;

			// aapt resource value: 0x7f030034
			public const int mr_media_route_list_item = 2130903092;

			// aapt resource value: 0x7f030035
			public const int notification_media_action = 2130903093;

			// aapt resource value: 0x7f030036
			public const int notification_media_cancel_action = 2130903094;

			// aapt resource value: 0x7f030037
			public const int notification_template_big_media = 2130903095;

			// aapt resource value: 0x7f030038
			public const int notification_template_big_media_narrow = 2130903096;

			// aapt resource value: 0x7f030039
			public const int notification_template_lines = 2130903097;

			// aapt resource value: 0x7f03003a
			public const int notification_template_media = 2130903098;

			// aapt resource value: 0x7f03003b
			public const int notification_template_part_chronometer = 2130903099;

			// aapt resource value: 0x7f03003c
			public const int notification_template_part_time = 2130903100;

			// aapt resource value: 0x7f03003d
			public const int previewlist_row = 2130903101;

			// aapt resource value: 0x7f03003e
			public const int select_dialog_item_material = 2130903102;

			// aapt resource value: 0x7f03003f
			public const int select_dialog_multichoice_material = 2130903103;

			// aapt resource value: 0x7f030040
			public const int select_dialog_singlechoice_material = 2130903104;

			// aapt resource value: 0x7f030041
			public const int support_simple_spinner_dropdown_item = 2130903105;

			// aapt resource value: 0x7f030042
			public const int week = 2130903106;

			// aapt resource value: 0x7f030043
			public const int CustomMenuListItemView = 2130903107;

			// aapt resource value: 0x7f030044
			public const int PreviewListView = 2130903108;
		}

		public class Raw
		{
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Raw()
			{
			}

			// aapt resource value: 0x7f050000
			public const int gtm_analytics = 2131034112;
		}

		public class String
		{
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}

			// aapt resource value: 0x7f090000
			public const int app_name = 2131296256;

			// aapt resource value: 0x7f090001
			public const int package = 2131296257;

			// aapt resource value: 0x7f090002
			public const int packageprefix = 2131296258;

			// aapt resource value: 0x7f090003
			public const int googleplaystorelicensekey = 2131296259;

			// aapt resource value: 0x7f090004
			public const int opencyclemaplicensekey = 2131296260;
		}

		public class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style()
			{
			}

			// aapt resource value: 0x7f0a0000
			public const int Theme_Splash = 2131361792;
		}
	}
}
#pragma warning restore 1591
