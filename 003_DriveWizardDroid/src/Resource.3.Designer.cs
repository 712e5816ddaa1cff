#pragma warning disable 1591

namespace DriveWizard.Droid {
	
	
	/// <summary>
	///  Auto-generated code.
	/// </summary>
	public partial class Resource {
		public partial class Id {
			public const int ALT = 2131427378;
			public const int CTRL = 2131427379;
			public const int FUNCTION = 2131427380;
			public const int META = 2131427381;
			public const int SHIFT = 2131427382;
			public const int SYM = 2131427383;
			public const int action0 = 2131427518;
			public const int action_bar = 2131427454;
			public const int action_bar_activity_content = 2131427329;
			public const int action_bar_container = 2131427453;
			public const int action_bar_root = 2131427449;
			public const int action_bar_spinner = 2131427330;
			public const int action_bar_subtitle = 2131427421;
			public const int action_bar_title = 2131427420;
			public const int action_container = 2131427515;
			public const int action_context_bar = 2131427455;
			public const int action_divider = 2131427522;
			public const int action_image = 2131427516;
			public const int action_menu_divider = 2131427331;
			public const int action_menu_presenter = 2131427332;
			public const int action_mode_bar = 2131427451;
			public const int action_mode_bar_stub = 2131427450;
			public const int action_mode_close_button = 2131427422;
			public const int action_text = 2131427517;
			public const int actions = 2131427531;
			public const int activity_chooser_view_content = 2131427423;
			public const int add = 2131427367;
			public const int alertTitle = 2131427442;
			public const int all = 2131427410;
			public const int always = 2131427384;
			public const int async = 2131427414;
			public const int auto = 2131427396;
			public const int beginning = 2131427375;
			public const int blocking = 2131427415;
			public const int bottom = 2131427389;
			public const int buttonPanel = 2131427429;
			public const int cancel_action = 2131427519;
			public const int center = 2131427397;
			public const int center_horizontal = 2131427398;
			public const int center_vertical = 2131427399;
			public const int checkbox = 2131427445;
			public const int chronometer = 2131427527;
			public const int clip_horizontal = 2131427406;
			public const int clip_vertical = 2131427407;
			public const int collapseActionView = 2131427385;
			public const int container = 2131427471;
			public const int contentFrame = 2131427537;
			public const int contentPanel = 2131427432;
			public const int coordinator = 2131427472;
			public const int custom = 2131427439;
			public const int customPanel = 2131427438;
			public const int decor_content_parent = 2131427452;
			public const int default_activity_button = 2131427426;
			public const int design_bottom_sheet = 2131427474;
			public const int design_menu_item_action_area = 2131427481;
			public const int design_menu_item_action_area_stub = 2131427480;
			public const int design_menu_item_text = 2131427479;
			public const int design_navigation_view = 2131427478;
			public const int disableHome = 2131427360;
			public const int edit_query = 2131427456;
			public const int end = 2131427376;
			public const int end_padder = 2131427533;
			public const int enterAlways = 2131427391;
			public const int enterAlwaysCollapsed = 2131427392;
			public const int exitUntilCollapsed = 2131427393;
			public const int expand_activities_button = 2131427424;
			public const int expanded_menu = 2131427444;
			public const int fill = 2131427408;
			public const int fill_horizontal = 2131427409;
			public const int fill_vertical = 2131427400;
			public const int @fixed = 2131427412;
			public const int forever = 2131427416;
			public const int ghost_view = 2131427338;
			public const int home = 2131427333;
			public const int homeAsUp = 2131427361;
			public const int horizontal = 2131427418;
			public const int icon = 2131427428;
			public const int icon_group = 2131427532;
			public const int ifRoom = 2131427386;
			public const int image = 2131427425;
			public const int indicator = 2131427488;
			public const int info = 2131427528;
			public const int italic = 2131427417;
			public const int item_touch_helper_previous_elevation = 2131427328;
			public const int largeLabel = 2131427470;
			public const int left = 2131427401;
			public const int line1 = 2131427351;
			public const int line3 = 2131427352;
			public const int listMode = 2131427357;
			public const int list_item = 2131427427;
			public const int masked = 2131427539;
			public const int media_actions = 2131427521;
			public const int message = 2131427536;
			public const int middle = 2131427377;
			public const int mini = 2131427411;
			public const int mr_art = 2131427501;
			public const int mr_chooser_list = 2131427490;
			public const int mr_chooser_route_desc = 2131427493;
			public const int mr_chooser_route_icon = 2131427491;
			public const int mr_chooser_route_name = 2131427492;
			public const int mr_chooser_title = 2131427489;
			public const int mr_close = 2131427498;
			public const int mr_control_divider = 2131427504;
			public const int mr_control_playback_ctrl = 2131427510;
			public const int mr_control_subtitle = 2131427513;
			public const int mr_control_title = 2131427512;
			public const int mr_control_title_container = 2131427511;
			public const int mr_custom_control = 2131427499;
			public const int mr_default_control = 2131427500;
			public const int mr_dialog_area = 2131427495;
			public const int mr_expandable_area = 2131427494;
			public const int mr_group_expand_collapse = 2131427514;
			public const int mr_media_main_control = 2131427502;
			public const int mr_name = 2131427497;
			public const int mr_playback_control = 2131427503;
			public const int mr_title_bar = 2131427496;
			public const int mr_volume_control = 2131427505;
			public const int mr_volume_group_list = 2131427506;
			public const int mr_volume_item_icon = 2131427508;
			public const int mr_volume_slider = 2131427509;
			public const int multiply = 2131427368;
			public const int navigation_header_container = 2131427477;
			public const int never = 2131427387;
			public const int next = 2131427486;
			public const int nextArrow = 2131427487;
			public const int none = 2131427362;
			public const int normal = 2131427358;
			public const int notification_background = 2131427530;
			public const int notification_main_column = 2131427524;
			public const int notification_main_column_container = 2131427523;
			public const int pager = 2131427483;
			public const int parallax = 2131427404;
			public const int parentPanel = 2131427431;
			public const int parent_matrix = 2131427339;
			public const int pin = 2131427405;
			public const int prev = 2131427484;
			public const int prevArrow = 2131427485;
			public const int progress_circular = 2131427334;
			public const int progress_horizontal = 2131427335;
			public const int radio = 2131427447;
			public const int right = 2131427402;
			public const int right_icon = 2131427529;
			public const int right_side = 2131427525;
			public const int save_image_matrix = 2131427340;
			public const int save_non_transition_alpha = 2131427341;
			public const int save_scale_type = 2131427342;
			public const int screen = 2131427369;
			public const int scroll = 2131427394;
			public const int scrollIndicatorDown = 2131427437;
			public const int scrollIndicatorUp = 2131427433;
			public const int scrollView = 2131427434;
			public const int scrollable = 2131427413;
			public const int search_badge = 2131427458;
			public const int search_bar = 2131427457;
			public const int search_button = 2131427459;
			public const int search_close_btn = 2131427464;
			public const int search_edit_frame = 2131427460;
			public const int search_go_btn = 2131427466;
			public const int search_mag_icon = 2131427461;
			public const int search_plate = 2131427462;
			public const int search_src_text = 2131427463;
			public const int search_voice_btn = 2131427467;
			public const int select_dialog_listview = 2131427468;
			public const int shortcut = 2131427446;
			public const int showCustom = 2131427363;
			public const int showHome = 2131427364;
			public const int showTitle = 2131427365;
			public const int sliding_tabs = 2131427534;
			public const int smallLabel = 2131427469;
			public const int snackbar_action = 2131427476;
			public const int snackbar_text = 2131427475;
			public const int snap = 2131427395;
			public const int spacer = 2131427430;
			public const int split_action_bar = 2131427336;
			public const int src_atop = 2131427370;
			public const int src_in = 2131427371;
			public const int src_over = 2131427372;
			public const int start = 2131427403;
			public const int status_bar_latest_event_content = 2131427520;
			public const int submenuarrow = 2131427448;
			public const int submit_area = 2131427465;
			public const int tabMode = 2131427359;
			public const int tag_transition_group = 2131427353;
			public const int text = 2131427354;
			public const int text2 = 2131427355;
			public const int textSpacerNoButtons = 2131427436;
			public const int textSpacerNoTitle = 2131427435;
			public const int text_input_password_toggle = 2131427482;
			public const int textinput_counter = 2131427348;
			public const int textinput_error = 2131427349;
			public const int time = 2131427526;
			public const int title = 2131427356;
			public const int titleDividerNoCustom = 2131427443;
			public const int title_template = 2131427441;
			public const int toolbar = 2131427535;
			public const int top = 2131427390;
			public const int topPanel = 2131427440;
			public const int touch_outside = 2131427473;
			public const int transition_current_scene = 2131427343;
			public const int transition_layout_save = 2131427344;
			public const int transition_position = 2131427345;
			public const int transition_scene_layoutid_cache = 2131427346;
			public const int transition_transform = 2131427347;
			public const int uniform = 2131427373;
			public const int up = 2131427337;
			public const int useLogo = 2131427366;
			public const int vertical = 2131427419;
			public const int view_offset_helper = 2131427350;
			public const int visible = 2131427538;
			public const int volume_item_container = 2131427507;
			public const int withText = 2131427388;
			public const int wrap_content = 2131427374;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Integer {
			public const int abc_config_activityDefaultDur = 2131492867;
			public const int abc_config_activityShortDur = 2131492868;
			public const int app_bar_elevation_anim_duration = 2131492872;
			public const int bottom_sheet_slide_duration = 2131492873;
			public const int cancel_button_image_alpha = 2131492869;
			public const int config_tooltipAnimTime = 2131492870;
			public const int default_circle_indicator_orientation = 2131492877;
			public const int design_snackbar_text_max_lines = 2131492871;
			public const int hide_password_duration = 2131492874;
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131492864;
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131492865;
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131492866;
			public const int show_password_duration = 2131492875;
			public const int status_bar_notification_info_maxnum = 2131492876;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Interpolator {
			public const int mr_fast_out_slow_in = 2131165184;
			public const int mr_linear_out_slow_in = 2131165185;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
		
		public partial class Layout {
			public const int abc_action_bar_title_item = 2130968576;
			public const int abc_action_bar_up_container = 2130968577;
			public const int abc_action_menu_item_layout = 2130968578;
			public const int abc_action_menu_layout = 2130968579;
			public const int abc_action_mode_bar = 2130968580;
			public const int abc_action_mode_close_item_material = 2130968581;
			public const int abc_activity_chooser_view = 2130968582;
			public const int abc_activity_chooser_view_list_item = 2130968583;
			public const int abc_alert_dialog_button_bar_material = 2130968584;
			public const int abc_alert_dialog_material = 2130968585;
			public const int abc_alert_dialog_title_material = 2130968586;
			public const int abc_dialog_title_material = 2130968587;
			public const int abc_expanded_menu_layout = 2130968588;
			public const int abc_list_menu_item_checkbox = 2130968589;
			public const int abc_list_menu_item_icon = 2130968590;
			public const int abc_list_menu_item_layout = 2130968591;
			public const int abc_list_menu_item_radio = 2130968592;
			public const int abc_popup_menu_header_item_layout = 2130968593;
			public const int abc_popup_menu_item_layout = 2130968594;
			public const int abc_screen_content_include = 2130968595;
			public const int abc_screen_simple = 2130968596;
			public const int abc_screen_simple_overlay_action_mode = 2130968597;
			public const int abc_screen_toolbar = 2130968598;
			public const int abc_search_dropdown_item_icons_2line = 2130968599;
			public const int abc_search_view = 2130968600;
			public const int abc_select_dialog_material = 2130968601;
			public const int design_bottom_navigation_item = 2130968602;
			public const int design_bottom_sheet_dialog = 2130968603;
			public const int design_layout_snackbar = 2130968604;
			public const int design_layout_snackbar_include = 2130968605;
			public const int design_layout_tab_icon = 2130968606;
			public const int design_layout_tab_text = 2130968607;
			public const int design_menu_item_action_area = 2130968608;
			public const int design_navigation_item = 2130968609;
			public const int design_navigation_item_header = 2130968610;
			public const int design_navigation_item_separator = 2130968611;
			public const int design_navigation_item_subheader = 2130968612;
			public const int design_navigation_menu = 2130968613;
			public const int design_navigation_menu_item = 2130968614;
			public const int design_text_input_password_icon = 2130968615;
			public const int horizontal_viewpager = 2130968616;
			public const int mr_chooser_dialog = 2130968617;
			public const int mr_chooser_list_item = 2130968618;
			public const int mr_controller_material_dialog_b = 2130968619;
			public const int mr_controller_volume_item = 2130968620;
			public const int mr_playback_control = 2130968621;
			public const int mr_volume_control = 2130968622;
			public const int notification_action = 2130968623;
			public const int notification_action_tombstone = 2130968624;
			public const int notification_media_action = 2130968625;
			public const int notification_media_cancel_action = 2130968626;
			public const int notification_template_big_media = 2130968627;
			public const int notification_template_big_media_custom = 2130968628;
			public const int notification_template_big_media_narrow = 2130968629;
			public const int notification_template_big_media_narrow_custom = 2130968630;
			public const int notification_template_custom_big = 2130968631;
			public const int notification_template_icon_group = 2130968632;
			public const int notification_template_lines_media = 2130968633;
			public const int notification_template_media = 2130968634;
			public const int notification_template_media_custom = 2130968635;
			public const int notification_template_part_chronometer = 2130968636;
			public const int notification_template_part_time = 2130968637;
			public const int select_dialog_item_material = 2130968638;
			public const int select_dialog_multichoice_material = 2130968639;
			public const int select_dialog_singlechoice_material = 2130968640;
			public const int support_simple_spinner_dropdown_item = 2130968641;
			public const int Tabbar = 2130968642;
			public const int Toolbar = 2130968643;
			public const int tooltip = 2130968644;
			public const int vertical_viewpager = 2130968645;
			public const int zxingscanneractivitylayout = 2130968646;
			public const int zxingscannerfragmentlayout = 2130968647;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Mipmap {
			public const int ic_launcher = 2130903040;
			public const int ic_launcher_background = 2130903041;
			public const int ic_launcher_foreground = 2130903042;
			public const int ic_launcher_round = 2130903043;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public partial class String {
			public const int abc_action_bar_home_description = 2131296278;
			public const int abc_action_bar_up_description = 2131296279;
			public const int abc_action_menu_overflow_description = 2131296280;
			public const int abc_action_mode_done = 2131296281;
			public const int abc_activity_chooser_view_see_all = 2131296282;
			public const int abc_activitychooserview_choose_application = 2131296283;
			public const int abc_capital_off = 2131296284;
			public const int abc_capital_on = 2131296285;
			public const int abc_font_family_body_1_material = 2131296296;
			public const int abc_font_family_body_2_material = 2131296297;
			public const int abc_font_family_button_material = 2131296298;
			public const int abc_font_family_caption_material = 2131296299;
			public const int abc_font_family_display_1_material = 2131296300;
			public const int abc_font_family_display_2_material = 2131296301;
			public const int abc_font_family_display_3_material = 2131296302;
			public const int abc_font_family_display_4_material = 2131296303;
			public const int abc_font_family_headline_material = 2131296304;
			public const int abc_font_family_menu_material = 2131296305;
			public const int abc_font_family_subhead_material = 2131296306;
			public const int abc_font_family_title_material = 2131296307;
			public const int abc_search_hint = 2131296286;
			public const int abc_searchview_description_clear = 2131296287;
			public const int abc_searchview_description_query = 2131296288;
			public const int abc_searchview_description_search = 2131296289;
			public const int abc_searchview_description_submit = 2131296290;
			public const int abc_searchview_description_voice = 2131296291;
			public const int abc_shareactionprovider_share_with = 2131296292;
			public const int abc_shareactionprovider_share_with_application = 2131296293;
			public const int abc_toolbar_collapse_description = 2131296294;
			public const int appbar_scrolling_view_behavior = 2131296308;
			public const int bottom_sheet_behavior = 2131296309;
			public const int character_counter_pattern = 2131296310;
			public const int library_name = 2131296256;
			public const int mr_button_content_description = 2131296257;
			public const int mr_cast_button_connected = 2131296258;
			public const int mr_cast_button_connecting = 2131296259;
			public const int mr_cast_button_disconnected = 2131296260;
			public const int mr_chooser_searching = 2131296261;
			public const int mr_chooser_title = 2131296262;
			public const int mr_controller_album_art = 2131296263;
			public const int mr_controller_casting_screen = 2131296264;
			public const int mr_controller_close_description = 2131296265;
			public const int mr_controller_collapse_group = 2131296266;
			public const int mr_controller_disconnect = 2131296267;
			public const int mr_controller_expand_group = 2131296268;
			public const int mr_controller_no_info_available = 2131296269;
			public const int mr_controller_no_media_selected = 2131296270;
			public const int mr_controller_pause = 2131296271;
			public const int mr_controller_play = 2131296272;
			public const int mr_controller_stop = 2131296273;
			public const int mr_controller_stop_casting = 2131296274;
			public const int mr_controller_volume_slider = 2131296275;
			public const int mr_system_route_name = 2131296276;
			public const int mr_user_route_category_name = 2131296277;
			public const int password_toggle_content_description = 2131296311;
			public const int path_password_eye = 2131296312;
			public const int path_password_eye_mask_strike_through = 2131296313;
			public const int path_password_eye_mask_visible = 2131296314;
			public const int path_password_strike_through = 2131296315;
			public const int search_menu_title = 2131296295;
			public const int status_bar_notification_info_overflow = 2131296316;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
