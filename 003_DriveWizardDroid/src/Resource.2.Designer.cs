#pragma warning disable 1591

namespace DriveWizard.Droid {
	
	
	    public partial class Resource {
		
		public class Dimension {
			// aapt resource value: 0x7f0f001b
			public const int abc_action_bar_content_inset_material = 2131361819;
			
			// aapt resource value: 0x7f0f001c
			public const int abc_action_bar_content_inset_with_nav = 2131361820;
			
			// aapt resource value: 0x7f0f0010
			public const int abc_action_bar_default_height_material = 2131361808;
			
			// aapt resource value: 0x7f0f001d
			public const int abc_action_bar_default_padding_end_material = 2131361821;
			
			// aapt resource value: 0x7f0f001e
			public const int abc_action_bar_default_padding_start_material = 2131361822;
			
			// aapt resource value: 0x7f0f0020
			public const int abc_action_bar_elevation_material = 2131361824;
			
			// aapt resource value: 0x7f0f0021
			public const int abc_action_bar_icon_vertical_padding_material = 2131361825;
			
			// aapt resource value: 0x7f0f0022
			public const int abc_action_bar_overflow_padding_end_material = 2131361826;
			
			// aapt resource value: 0x7f0f0023
			public const int abc_action_bar_overflow_padding_start_material = 2131361827;
			
			// aapt resource value: 0x7f0f0011
			public const int abc_action_bar_progress_bar_size = 2131361809;
			
			// aapt resource value: 0x7f0f0024
			public const int abc_action_bar_stacked_max_height = 2131361828;
			
			// aapt resource value: 0x7f0f0025
			public const int abc_action_bar_stacked_tab_max_width = 2131361829;
			
			// aapt resource value: 0x7f0f0026
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131361830;
			
			// aapt resource value: 0x7f0f0027
			public const int abc_action_bar_subtitle_top_margin_material = 2131361831;
			
			// aapt resource value: 0x7f0f0028
			public const int abc_action_button_min_height_material = 2131361832;
			
			// aapt resource value: 0x7f0f0029
			public const int abc_action_button_min_width_material = 2131361833;
			
			// aapt resource value: 0x7f0f002a
			public const int abc_action_button_min_width_overflow_material = 2131361834;
			
			// aapt resource value: 0x7f0f000f
			public const int abc_alert_dialog_button_bar_height = 2131361807;
			
			// aapt resource value: 0x7f0f002b
			public const int abc_button_inset_horizontal_material = 2131361835;
			
			// aapt resource value: 0x7f0f002c
			public const int abc_button_inset_vertical_material = 2131361836;
			
			// aapt resource value: 0x7f0f002d
			public const int abc_button_padding_horizontal_material = 2131361837;
			
			// aapt resource value: 0x7f0f002e
			public const int abc_button_padding_vertical_material = 2131361838;
			
			// aapt resource value: 0x7f0f002f
			public const int abc_cascading_menus_min_smallest_width = 2131361839;
			
			// aapt resource value: 0x7f0f0014
			public const int abc_config_prefDialogWidth = 2131361812;
			
			// aapt resource value: 0x7f0f0030
			public const int abc_control_corner_material = 2131361840;
			
			// aapt resource value: 0x7f0f0031
			public const int abc_control_inset_material = 2131361841;
			
			// aapt resource value: 0x7f0f0032
			public const int abc_control_padding_material = 2131361842;
			
			// aapt resource value: 0x7f0f0015
			public const int abc_dialog_fixed_height_major = 2131361813;
			
			// aapt resource value: 0x7f0f0016
			public const int abc_dialog_fixed_height_minor = 2131361814;
			
			// aapt resource value: 0x7f0f0017
			public const int abc_dialog_fixed_width_major = 2131361815;
			
			// aapt resource value: 0x7f0f0018
			public const int abc_dialog_fixed_width_minor = 2131361816;
			
			// aapt resource value: 0x7f0f0033
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131361843;
			
			// aapt resource value: 0x7f0f0034
			public const int abc_dialog_list_padding_top_no_title = 2131361844;
			
			// aapt resource value: 0x7f0f0019
			public const int abc_dialog_min_width_major = 2131361817;
			
			// aapt resource value: 0x7f0f001a
			public const int abc_dialog_min_width_minor = 2131361818;
			
			// aapt resource value: 0x7f0f0035
			public const int abc_dialog_padding_material = 2131361845;
			
			// aapt resource value: 0x7f0f0036
			public const int abc_dialog_padding_top_material = 2131361846;
			
			// aapt resource value: 0x7f0f0037
			public const int abc_dialog_title_divider_material = 2131361847;
			
			// aapt resource value: 0x7f0f0038
			public const int abc_disabled_alpha_material_dark = 2131361848;
			
			// aapt resource value: 0x7f0f0039
			public const int abc_disabled_alpha_material_light = 2131361849;
			
			// aapt resource value: 0x7f0f003a
			public const int abc_dropdownitem_icon_width = 2131361850;
			
			// aapt resource value: 0x7f0f003b
			public const int abc_dropdownitem_text_padding_left = 2131361851;
			
			// aapt resource value: 0x7f0f003c
			public const int abc_dropdownitem_text_padding_right = 2131361852;
			
			// aapt resource value: 0x7f0f003d
			public const int abc_edit_text_inset_bottom_material = 2131361853;
			
			// aapt resource value: 0x7f0f003e
			public const int abc_edit_text_inset_horizontal_material = 2131361854;
			
			// aapt resource value: 0x7f0f003f
			public const int abc_edit_text_inset_top_material = 2131361855;
			
			// aapt resource value: 0x7f0f0040
			public const int abc_floating_window_z = 2131361856;
			
			// aapt resource value: 0x7f0f0041
			public const int abc_list_item_padding_horizontal_material = 2131361857;
			
			// aapt resource value: 0x7f0f0042
			public const int abc_panel_menu_list_width = 2131361858;
			
			// aapt resource value: 0x7f0f0043
			public const int abc_progress_bar_height_material = 2131361859;
			
			// aapt resource value: 0x7f0f0044
			public const int abc_search_view_preferred_height = 2131361860;
			
			// aapt resource value: 0x7f0f0045
			public const int abc_search_view_preferred_width = 2131361861;
			
			// aapt resource value: 0x7f0f0046
			public const int abc_seekbar_track_background_height_material = 2131361862;
			
			// aapt resource value: 0x7f0f0047
			public const int abc_seekbar_track_progress_height_material = 2131361863;
			
			// aapt resource value: 0x7f0f0048
			public const int abc_select_dialog_padding_start_material = 2131361864;
			
			// aapt resource value: 0x7f0f001f
			public const int abc_switch_padding = 2131361823;
			
			// aapt resource value: 0x7f0f0049
			public const int abc_text_size_body_1_material = 2131361865;
			
			// aapt resource value: 0x7f0f004a
			public const int abc_text_size_body_2_material = 2131361866;
			
			// aapt resource value: 0x7f0f004b
			public const int abc_text_size_button_material = 2131361867;
			
			// aapt resource value: 0x7f0f004c
			public const int abc_text_size_caption_material = 2131361868;
			
			// aapt resource value: 0x7f0f004d
			public const int abc_text_size_display_1_material = 2131361869;
			
			// aapt resource value: 0x7f0f004e
			public const int abc_text_size_display_2_material = 2131361870;
			
			// aapt resource value: 0x7f0f004f
			public const int abc_text_size_display_3_material = 2131361871;
			
			// aapt resource value: 0x7f0f0050
			public const int abc_text_size_display_4_material = 2131361872;
			
			// aapt resource value: 0x7f0f0051
			public const int abc_text_size_headline_material = 2131361873;
			
			// aapt resource value: 0x7f0f0052
			public const int abc_text_size_large_material = 2131361874;
			
			// aapt resource value: 0x7f0f0053
			public const int abc_text_size_medium_material = 2131361875;
			
			// aapt resource value: 0x7f0f0054
			public const int abc_text_size_menu_header_material = 2131361876;
			
			// aapt resource value: 0x7f0f0055
			public const int abc_text_size_menu_material = 2131361877;
			
			// aapt resource value: 0x7f0f0056
			public const int abc_text_size_small_material = 2131361878;
			
			// aapt resource value: 0x7f0f0057
			public const int abc_text_size_subhead_material = 2131361879;
			
			// aapt resource value: 0x7f0f0012
			public const int abc_text_size_subtitle_material_toolbar = 2131361810;
			
			// aapt resource value: 0x7f0f0058
			public const int abc_text_size_title_material = 2131361880;
			
			// aapt resource value: 0x7f0f0013
			public const int abc_text_size_title_material_toolbar = 2131361811;
			
			// aapt resource value: 0x7f0f000c
			public const int cardview_compat_inset_shadow = 2131361804;
			
			// aapt resource value: 0x7f0f000d
			public const int cardview_default_elevation = 2131361805;
			
			// aapt resource value: 0x7f0f000e
			public const int cardview_default_radius = 2131361806;
			
			// aapt resource value: 0x7f0f0094
			public const int compat_button_inset_horizontal_material = 2131361940;
			
			// aapt resource value: 0x7f0f0095
			public const int compat_button_inset_vertical_material = 2131361941;
			
			// aapt resource value: 0x7f0f0096
			public const int compat_button_padding_horizontal_material = 2131361942;
			
			// aapt resource value: 0x7f0f0097
			public const int compat_button_padding_vertical_material = 2131361943;
			
			// aapt resource value: 0x7f0f0098
			public const int compat_control_corner_material = 2131361944;
			
			// aapt resource value: 0x7f0f00a4
			public const int default_circle_indicator_radius = 2131361956;
			
			// aapt resource value: 0x7f0f00a5
			public const int default_circle_indicator_stroke_width = 2131361957;
			
			// aapt resource value: 0x7f0f0072
			public const int design_appbar_elevation = 2131361906;
			
			// aapt resource value: 0x7f0f0073
			public const int design_bottom_navigation_active_item_max_width = 2131361907;
			
			// aapt resource value: 0x7f0f0074
			public const int design_bottom_navigation_active_text_size = 2131361908;
			
			// aapt resource value: 0x7f0f0075
			public const int design_bottom_navigation_elevation = 2131361909;
			
			// aapt resource value: 0x7f0f0076
			public const int design_bottom_navigation_height = 2131361910;
			
			// aapt resource value: 0x7f0f0077
			public const int design_bottom_navigation_item_max_width = 2131361911;
			
			// aapt resource value: 0x7f0f0078
			public const int design_bottom_navigation_item_min_width = 2131361912;
			
			// aapt resource value: 0x7f0f0079
			public const int design_bottom_navigation_margin = 2131361913;
			
			// aapt resource value: 0x7f0f007a
			public const int design_bottom_navigation_shadow_height = 2131361914;
			
			// aapt resource value: 0x7f0f007b
			public const int design_bottom_navigation_text_size = 2131361915;
			
			// aapt resource value: 0x7f0f007c
			public const int design_bottom_sheet_modal_elevation = 2131361916;
			
			// aapt resource value: 0x7f0f007d
			public const int design_bottom_sheet_peek_height_min = 2131361917;
			
			// aapt resource value: 0x7f0f007e
			public const int design_fab_border_width = 2131361918;
			
			// aapt resource value: 0x7f0f007f
			public const int design_fab_elevation = 2131361919;
			
			// aapt resource value: 0x7f0f0080
			public const int design_fab_image_size = 2131361920;
			
			// aapt resource value: 0x7f0f0081
			public const int design_fab_size_mini = 2131361921;
			
			// aapt resource value: 0x7f0f0082
			public const int design_fab_size_normal = 2131361922;
			
			// aapt resource value: 0x7f0f0083
			public const int design_fab_translation_z_pressed = 2131361923;
			
			// aapt resource value: 0x7f0f0084
			public const int design_navigation_elevation = 2131361924;
			
			// aapt resource value: 0x7f0f0085
			public const int design_navigation_icon_padding = 2131361925;
			
			// aapt resource value: 0x7f0f0086
			public const int design_navigation_icon_size = 2131361926;
			
			// aapt resource value: 0x7f0f006a
			public const int design_navigation_max_width = 2131361898;
			
			// aapt resource value: 0x7f0f0087
			public const int design_navigation_padding_bottom = 2131361927;
			
			// aapt resource value: 0x7f0f0088
			public const int design_navigation_separator_vertical_padding = 2131361928;
			
			// aapt resource value: 0x7f0f006b
			public const int design_snackbar_action_inline_max_width = 2131361899;
			
			// aapt resource value: 0x7f0f006c
			public const int design_snackbar_background_corner_radius = 2131361900;
			
			// aapt resource value: 0x7f0f0089
			public const int design_snackbar_elevation = 2131361929;
			
			// aapt resource value: 0x7f0f006d
			public const int design_snackbar_extra_spacing_horizontal = 2131361901;
			
			// aapt resource value: 0x7f0f006e
			public const int design_snackbar_max_width = 2131361902;
			
			// aapt resource value: 0x7f0f006f
			public const int design_snackbar_min_width = 2131361903;
			
			// aapt resource value: 0x7f0f008a
			public const int design_snackbar_padding_horizontal = 2131361930;
			
			// aapt resource value: 0x7f0f008b
			public const int design_snackbar_padding_vertical = 2131361931;
			
			// aapt resource value: 0x7f0f0070
			public const int design_snackbar_padding_vertical_2lines = 2131361904;
			
			// aapt resource value: 0x7f0f008c
			public const int design_snackbar_text_size = 2131361932;
			
			// aapt resource value: 0x7f0f008d
			public const int design_tab_max_width = 2131361933;
			
			// aapt resource value: 0x7f0f0071
			public const int design_tab_scrollable_min_width = 2131361905;
			
			// aapt resource value: 0x7f0f008e
			public const int design_tab_text_size = 2131361934;
			
			// aapt resource value: 0x7f0f008f
			public const int design_tab_text_size_2line = 2131361935;
			
			// aapt resource value: 0x7f0f0059
			public const int disabled_alpha_material_dark = 2131361881;
			
			// aapt resource value: 0x7f0f005a
			public const int disabled_alpha_material_light = 2131361882;
			
			// aapt resource value: 0x7f0f0000
			public const int fastscroll_default_thickness = 2131361792;
			
			// aapt resource value: 0x7f0f0001
			public const int fastscroll_margin = 2131361793;
			
			// aapt resource value: 0x7f0f0002
			public const int fastscroll_minimum_range = 2131361794;
			
			// aapt resource value: 0x7f0f005b
			public const int highlight_alpha_material_colored = 2131361883;
			
			// aapt resource value: 0x7f0f005c
			public const int highlight_alpha_material_dark = 2131361884;
			
			// aapt resource value: 0x7f0f005d
			public const int highlight_alpha_material_light = 2131361885;
			
			// aapt resource value: 0x7f0f005e
			public const int hint_alpha_material_dark = 2131361886;
			
			// aapt resource value: 0x7f0f005f
			public const int hint_alpha_material_light = 2131361887;
			
			// aapt resource value: 0x7f0f0060
			public const int hint_pressed_alpha_material_dark = 2131361888;
			
			// aapt resource value: 0x7f0f0061
			public const int hint_pressed_alpha_material_light = 2131361889;
			
			// aapt resource value: 0x7f0f0003
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131361795;
			
			// aapt resource value: 0x7f0f0004
			public const int item_touch_helper_swipe_escape_max_velocity = 2131361796;
			
			// aapt resource value: 0x7f0f0005
			public const int item_touch_helper_swipe_escape_velocity = 2131361797;
			
			// aapt resource value: 0x7f0f0006
			public const int mr_controller_volume_group_list_item_height = 2131361798;
			
			// aapt resource value: 0x7f0f0007
			public const int mr_controller_volume_group_list_item_icon_size = 2131361799;
			
			// aapt resource value: 0x7f0f0008
			public const int mr_controller_volume_group_list_max_height = 2131361800;
			
			// aapt resource value: 0x7f0f000b
			public const int mr_controller_volume_group_list_padding_top = 2131361803;
			
			// aapt resource value: 0x7f0f0009
			public const int mr_dialog_fixed_width_major = 2131361801;
			
			// aapt resource value: 0x7f0f000a
			public const int mr_dialog_fixed_width_minor = 2131361802;
			
			// aapt resource value: 0x7f0f0099
			public const int notification_action_icon_size = 2131361945;
			
			// aapt resource value: 0x7f0f009a
			public const int notification_action_text_size = 2131361946;
			
			// aapt resource value: 0x7f0f009b
			public const int notification_big_circle_margin = 2131361947;
			
			// aapt resource value: 0x7f0f0091
			public const int notification_content_margin_start = 2131361937;
			
			// aapt resource value: 0x7f0f009c
			public const int notification_large_icon_height = 2131361948;
			
			// aapt resource value: 0x7f0f009d
			public const int notification_large_icon_width = 2131361949;
			
			// aapt resource value: 0x7f0f0092
			public const int notification_main_column_padding_top = 2131361938;
			
			// aapt resource value: 0x7f0f0093
			public const int notification_media_narrow_margin = 2131361939;
			
			// aapt resource value: 0x7f0f009e
			public const int notification_right_icon_size = 2131361950;
			
			// aapt resource value: 0x7f0f0090
			public const int notification_right_side_padding_top = 2131361936;
			
			// aapt resource value: 0x7f0f009f
			public const int notification_small_icon_background_padding = 2131361951;
			
			// aapt resource value: 0x7f0f00a0
			public const int notification_small_icon_size_as_large = 2131361952;
			
			// aapt resource value: 0x7f0f00a1
			public const int notification_subtext_size = 2131361953;
			
			// aapt resource value: 0x7f0f00a2
			public const int notification_top_pad = 2131361954;
			
			// aapt resource value: 0x7f0f00a3
			public const int notification_top_pad_large_text = 2131361955;
			
			// aapt resource value: 0x7f0f0062
			public const int tooltip_corner_radius = 2131361890;
			
			// aapt resource value: 0x7f0f0063
			public const int tooltip_horizontal_padding = 2131361891;
			
			// aapt resource value: 0x7f0f0064
			public const int tooltip_margin = 2131361892;
			
			// aapt resource value: 0x7f0f0065
			public const int tooltip_precise_anchor_extra_offset = 2131361893;
			
			// aapt resource value: 0x7f0f0066
			public const int tooltip_precise_anchor_threshold = 2131361894;
			
			// aapt resource value: 0x7f0f0067
			public const int tooltip_vertical_padding = 2131361895;
			
			// aapt resource value: 0x7f0f0068
			public const int tooltip_y_offset_non_touch = 2131361896;
			
			// aapt resource value: 0x7f0f0069
			public const int tooltip_y_offset_touch = 2131361897;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
	}
}
#pragma warning restore 1591
