#pragma warning disable 1591

namespace DriveWizard.Droid
{
	public partial class Resource
	{
		public Resource()
		{
		}

		public class Animation
		{
			public const int abc_fade_in = 2131034112;
			public const int abc_fade_out = 2131034113;
			public const int abc_grow_fade_in_from_bottom = 2131034114;
			public const int abc_popup_enter = 2131034115;
			public const int abc_popup_exit = 2131034116;
			public const int abc_shrink_fade_out_from_bottom = 2131034117;
			public const int abc_slide_in_bottom = 2131034118;
			public const int abc_slide_in_top = 2131034119;
			public const int abc_slide_out_bottom = 2131034120;
			public const int abc_slide_out_top = 2131034121;
			public const int design_bottom_sheet_slide_in = 2131034122;
			public const int design_bottom_sheet_slide_out = 2131034123;
			public const int design_snackbar_in = 2131034124;
			public const int design_snackbar_out = 2131034125;
			public const int tooltip_enter = 2131034126;
			public const int tooltip_exit = 2131034127;

			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Animation()
			{
			}
		}

		public class Animator
		{
			public const int design_appbar_state_list_animator = 2131099648;

			static Animator()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Animator()
			{
			}
		}

		public class Attribute
		{
			public const int actionBarDivider = 2130772075;
			public const int actionBarItemBackground = 2130772076;
			public const int actionBarPopupTheme = 2130772069;
			public const int actionBarSize = 2130772074;
			public const int actionBarSplitStyle = 2130772071;
			public const int actionBarStyle = 2130772070;
			public const int actionBarTabBarStyle = 2130772065;
			public const int actionBarTabStyle = 2130772064;
			public const int actionBarTabTextStyle = 2130772066;
			public const int actionBarTheme = 2130772072;
			public const int actionBarWidgetTheme = 2130772073;
			public const int actionButtonStyle = 2130772102;
			public const int actionDropDownStyle = 2130772098;
			public const int actionLayout = 2130772189;
			public const int actionMenuTextAppearance = 2130772077;
			public const int actionMenuTextColor = 2130772078;
			public const int actionModeBackground = 2130772081;
			public const int actionModeCloseButtonStyle = 2130772080;
			public const int actionModeCloseDrawable = 2130772083;
			public const int actionModeCopyDrawable = 2130772085;
			public const int actionModeCutDrawable = 2130772084;
			public const int actionModeFindDrawable = 2130772089;
			public const int actionModePasteDrawable = 2130772086;
			public const int actionModePopupWindowStyle = 2130772091;
			public const int actionModeSelectAllDrawable = 2130772087;
			public const int actionModeShareDrawable = 2130772088;
			public const int actionModeSplitBackground = 2130772082;
			public const int actionModeStyle = 2130772079;
			public const int actionModeWebSearchDrawable = 2130772090;
			public const int actionOverflowButtonStyle = 2130772067;
			public const int actionOverflowMenuStyle = 2130772068;
			public const int actionProviderClass = 2130772191;
			public const int actionViewClass = 2130772190;
			public const int activityChooserViewStyle = 2130772110;
			public const int alertDialogButtonGroupStyle = 2130772147;
			public const int alertDialogCenterButtons = 2130772148;
			public const int alertDialogStyle = 2130772146;
			public const int alertDialogTheme = 2130772149;
			public const int allowStacking = 2130772171;
			public const int alpha = 2130772172;
			public const int alphabeticModifiers = 2130772186;
			public const int arrowHeadLength = 2130772179;
			public const int arrowShaftLength = 2130772180;
			public const int autoCompleteTextViewStyle = 2130772154;
			public const int autoSizeMaxTextSize = 2130772052;
			public const int autoSizeMinTextSize = 2130772051;
			public const int autoSizePresetSizes = 2130772050;
			public const int autoSizeStepGranularity = 2130772049;
			public const int autoSizeTextType = 2130772048;
			public const int background = 2130772014;
			public const int backgroundSplit = 2130772016;
			public const int backgroundStacked = 2130772015;
			public const int backgroundTint = 2130772246;
			public const int backgroundTintMode = 2130772247;
			public const int barLength = 2130772181;
			public const int behavior_autoHide = 2130772289;
			public const int behavior_hideable = 2130772254;
			public const int behavior_overlapTop = 2130772298;
			public const int behavior_peekHeight = 2130772253;
			public const int behavior_skipCollapsed = 2130772255;
			public const int borderWidth = 2130772287;
			public const int borderlessButtonStyle = 2130772107;
			public const int bottomSheetDialogTheme = 2130772281;
			public const int bottomSheetStyle = 2130772282;
			public const int buttonBarButtonStyle = 2130772104;
			public const int buttonBarNegativeButtonStyle = 2130772152;
			public const int buttonBarNeutralButtonStyle = 2130772153;
			public const int buttonBarPositiveButtonStyle = 2130772151;
			public const int buttonBarStyle = 2130772103;
			public const int buttonGravity = 2130772235;
			public const int buttonPanelSideLayout = 2130772035;
			public const int buttonStyle = 2130772155;
			public const int buttonStyleSmall = 2130772156;
			public const int buttonTint = 2130772173;
			public const int buttonTintMode = 2130772174;
			public const int cardBackgroundColor = 2130771991;
			public const int cardCornerRadius = 2130771992;
			public const int cardElevation = 2130771993;
			public const int cardMaxElevation = 2130771994;
			public const int cardPreventCornerOverlap = 2130771996;
			public const int cardUseCompatPadding = 2130771995;
			public const int checkboxStyle = 2130772157;
			public const int checkedTextViewStyle = 2130772158;
			public const int closeIcon = 2130772206;
			public const int closeItemLayout = 2130772032;
			public const int collapseContentDescription = 2130772237;
			public const int collapseIcon = 2130772236;
			public const int collapsedTitleGravity = 2130772268;
			public const int collapsedTitleTextAppearance = 2130772262;
			public const int color = 2130772175;
			public const int colorAccent = 2130772138;
			public const int colorBackgroundFloating = 2130772145;
			public const int colorButtonNormal = 2130772142;
			public const int colorControlActivated = 2130772140;
			public const int colorControlHighlight = 2130772141;
			public const int colorControlNormal = 2130772139;
			public const int colorError = 2130772170;
			public const int colorPrimary = 2130772136;
			public const int colorPrimaryDark = 2130772137;
			public const int colorSwitchThumbNormal = 2130772143;
			public const int commitIcon = 2130772211;
			public const int contentDescription = 2130772192;
			public const int contentInsetEnd = 2130772025;
			public const int contentInsetEndWithActions = 2130772029;
			public const int contentInsetLeft = 2130772026;
			public const int contentInsetRight = 2130772027;
			public const int contentInsetStart = 2130772024;
			public const int contentInsetStartWithNavigation = 2130772028;
			public const int contentPadding = 2130771997;
			public const int contentPaddingBottom = 2130772001;
			public const int contentPaddingLeft = 2130771998;
			public const int contentPaddingRight = 2130771999;
			public const int contentPaddingTop = 2130772000;
			public const int contentScrim = 2130772263;
			public const int controlBackground = 2130772144;
			public const int counterEnabled = 2130772320;
			public const int counterMaxLength = 2130772321;
			public const int counterOverflowTextAppearance = 2130772323;
			public const int counterTextAppearance = 2130772322;
			public const int customNavigationLayout = 2130772017;
			public const int defaultQueryHint = 2130772205;
			public const int dialogPreferredPadding = 2130772096;
			public const int dialogTheme = 2130772095;
			public const int displayOptions = 2130772007;
			public const int divider = 2130772013;
			public const int dividerHorizontal = 2130772109;
			public const int dividerPadding = 2130772185;
			public const int dividerVertical = 2130772108;
			public const int drawableSize = 2130772177;
			public const int drawerArrowStyle = 2130772002;
			public const int dropDownListViewStyle = 2130772127;
			public const int dropdownListPreferredItemHeight = 2130772099;
			public const int editTextBackground = 2130772116;
			public const int editTextColor = 2130772115;
			public const int editTextStyle = 2130772159;
			public const int elevation = 2130772030;
			public const int errorEnabled = 2130772318;
			public const int errorTextAppearance = 2130772319;
			public const int expandActivityOverflowButtonDrawable = 2130772034;
			public const int expanded = 2130772248;
			public const int expandedTitleGravity = 2130772269;
			public const int expandedTitleMargin = 2130772256;
			public const int expandedTitleMarginBottom = 2130772260;
			public const int expandedTitleMarginEnd = 2130772259;
			public const int expandedTitleMarginStart = 2130772257;
			public const int expandedTitleMarginTop = 2130772258;
			public const int expandedTitleTextAppearance = 2130772261;
			public const int externalRouteEnabledDrawable = 2130771989;
			public const int fabSize = 2130772285;
			public const int fastScrollEnabled = 2130771972;
			public const int fastScrollHorizontalThumbDrawable = 2130771975;
			public const int fastScrollHorizontalTrackDrawable = 2130771976;
			public const int fastScrollVerticalThumbDrawable = 2130771973;
			public const int fastScrollVerticalTrackDrawable = 2130771974;
			public const int font = 2130772337;
			public const int fontFamily = 2130772053;
			public const int fontProviderAuthority = 2130772330;
			public const int fontProviderCerts = 2130772333;
			public const int fontProviderFetchStrategy = 2130772334;
			public const int fontProviderFetchTimeout = 2130772335;
			public const int fontProviderPackage = 2130772331;
			public const int fontProviderQuery = 2130772332;
			public const int fontStyle = 2130772336;
			public const int fontWeight = 2130772338;
			public const int foregroundInsidePadding = 2130772290;
			public const int gapBetweenBars = 2130772178;
			public const int goIcon = 2130772207;
			public const int headerLayout = 2130772296;
			public const int height = 2130772003;
			public const int hideOnContentScroll = 2130772023;
			public const int hintAnimationEnabled = 2130772324;
			public const int hintEnabled = 2130772317;
			public const int hintTextAppearance = 2130772316;
			public const int homeAsUpIndicator = 2130772101;
			public const int homeLayout = 2130772018;
			public const int icon = 2130772011;
			public const int iconTint = 2130772194;
			public const int iconTintMode = 2130772195;
			public const int iconifiedByDefault = 2130772203;
			public const int imageButtonStyle = 2130772117;
			public const int indeterminateProgressStyle = 2130772020;
			public const int initialActivityCount = 2130772033;
			public const int insetForeground = 2130772297;
			public const int isLightTheme = 2130772004;
			public const int itemBackground = 2130772294;
			public const int itemIconTint = 2130772292;
			public const int itemPadding = 2130772022;
			public const int itemTextAppearance = 2130772295;
			public const int itemTextColor = 2130772293;
			public const int keylines = 2130772273;
			public const int layout = 2130772202;
			public const int layoutManager = 2130771968;
			public const int layout_anchor = 2130772276;
			public const int layout_anchorGravity = 2130772278;
			public const int layout_behavior = 2130772275;
			public const int layout_collapseMode = 2130772271;
			public const int layout_collapseParallaxMultiplier = 2130772272;
			public const int layout_dodgeInsetEdges = 2130772280;
			public const int layout_insetEdge = 2130772279;
			public const int layout_keyline = 2130772277;
			public const int layout_scrollFlags = 2130772251;
			public const int layout_scrollInterpolator = 2130772252;
			public const int listChoiceBackgroundIndicator = 2130772135;
			public const int listDividerAlertDialog = 2130772097;
			public const int listItemLayout = 2130772039;
			public const int listLayout = 2130772036;
			public const int listMenuViewStyle = 2130772167;
			public const int listPopupWindowStyle = 2130772128;
			public const int listPreferredItemHeight = 2130772122;
			public const int listPreferredItemHeightLarge = 2130772124;
			public const int listPreferredItemHeightSmall = 2130772123;
			public const int listPreferredItemPaddingLeft = 2130772125;
			public const int listPreferredItemPaddingRight = 2130772126;
			public const int logo = 2130772012;
			public const int logoDescription = 2130772240;
			public const int maxActionInlineWidth = 2130772299;
			public const int maxButtonHeight = 2130772234;
			public const int measureWithLargestChild = 2130772183;
			public const int mediaRouteAudioTrackDrawable = 2130771977;
			public const int mediaRouteButtonStyle = 2130771978;
			public const int mediaRouteButtonTint = 2130771990;
			public const int mediaRouteCloseDrawable = 2130771979;
			public const int mediaRouteControlPanelThemeOverlay = 2130771980;
			public const int mediaRouteDefaultIconDrawable = 2130771981;
			public const int mediaRoutePauseDrawable = 2130771982;
			public const int mediaRoutePlayDrawable = 2130771983;
			public const int mediaRouteSpeakerGroupIconDrawable = 2130771984;
			public const int mediaRouteSpeakerIconDrawable = 2130771985;
			public const int mediaRouteStopDrawable = 2130771986;
			public const int mediaRouteTheme = 2130771987;
			public const int mediaRouteTvIconDrawable = 2130771988;
			public const int menu = 2130772291;
			public const int multiChoiceItemLayout = 2130772037;
			public const int navigationContentDescription = 2130772239;
			public const int navigationIcon = 2130772238;
			public const int navigationMode = 2130772006;
			public const int numericModifiers = 2130772187;
			public const int overlapAnchor = 2130772198;
			public const int paddingBottomNoButtons = 2130772200;
			public const int paddingEnd = 2130772244;
			public const int paddingStart = 2130772243;
			public const int paddingTopNoTitle = 2130772201;
			public const int panelBackground = 2130772132;
			public const int panelMenuListTheme = 2130772134;
			public const int panelMenuListWidth = 2130772133;
			public const int passwordToggleContentDescription = 2130772327;
			public const int passwordToggleDrawable = 2130772326;
			public const int passwordToggleEnabled = 2130772325;
			public const int passwordToggleTint = 2130772328;
			public const int passwordToggleTintMode = 2130772329;
			public const int popupMenuStyle = 2130772113;
			public const int popupTheme = 2130772031;
			public const int popupWindowStyle = 2130772114;
			public const int preserveIconSpacing = 2130772196;
			public const int pressedTranslationZ = 2130772286;
			public const int progressBarPadding = 2130772021;
			public const int progressBarStyle = 2130772019;
			public const int queryBackground = 2130772213;
			public const int queryHint = 2130772204;
			public const int radioButtonStyle = 2130772160;
			public const int ratingBarStyle = 2130772161;
			public const int ratingBarStyleIndicator = 2130772162;
			public const int ratingBarStyleSmall = 2130772163;
			public const int reverseLayout = 2130771970;
			public const int rippleColor = 2130772284;
			public const int scrimAnimationDuration = 2130772267;
			public const int scrimVisibleHeightTrigger = 2130772266;
			public const int searchHintIcon = 2130772209;
			public const int searchIcon = 2130772208;
			public const int searchViewStyle = 2130772121;
			public const int seekBarStyle = 2130772164;
			public const int selectableItemBackground = 2130772105;
			public const int selectableItemBackgroundBorderless = 2130772106;
			public const int showAsAction = 2130772188;
			public const int showDividers = 2130772184;
			public const int showText = 2130772225;
			public const int showTitle = 2130772040;
			public const int singleChoiceItemLayout = 2130772038;
			public const int spanCount = 2130771969;
			public const int spinBars = 2130772176;
			public const int spinnerDropDownItemStyle = 2130772100;
			public const int spinnerStyle = 2130772165;
			public const int splitTrack = 2130772224;
			public const int srcCompat = 2130772041;
			public const int stackFromEnd = 2130771971;
			public const int state_above_anchor = 2130772199;
			public const int state_collapsed = 2130772249;
			public const int state_collapsible = 2130772250;
			public const int statusBarBackground = 2130772274;
			public const int statusBarScrim = 2130772264;
			public const int subMenuArrow = 2130772197;
			public const int submitBackground = 2130772214;
			public const int subtitle = 2130772008;
			public const int subtitleTextAppearance = 2130772227;
			public const int subtitleTextColor = 2130772242;
			public const int subtitleTextStyle = 2130772010;
			public const int suggestionRowLayout = 2130772212;
			public const int switchMinWidth = 2130772222;
			public const int switchPadding = 2130772223;
			public const int switchStyle = 2130772166;
			public const int switchTextAppearance = 2130772221;
			public const int tabBackground = 2130772303;
			public const int tabContentStart = 2130772302;
			public const int tabGravity = 2130772305;
			public const int tabIndicatorColor = 2130772300;
			public const int tabIndicatorHeight = 2130772301;
			public const int tabMaxWidth = 2130772307;
			public const int tabMinWidth = 2130772306;
			public const int tabMode = 2130772304;
			public const int tabPadding = 2130772315;
			public const int tabPaddingBottom = 2130772314;
			public const int tabPaddingEnd = 2130772313;
			public const int tabPaddingStart = 2130772311;
			public const int tabPaddingTop = 2130772312;
			public const int tabSelectedTextColor = 2130772310;
			public const int tabTextAppearance = 2130772308;
			public const int tabTextColor = 2130772309;
			public const int textAllCaps = 2130772047;
			public const int textAppearanceLargePopupMenu = 2130772092;
			public const int textAppearanceListItem = 2130772129;
			public const int textAppearanceListItemSecondary = 2130772130;
			public const int textAppearanceListItemSmall = 2130772131;
			public const int textAppearancePopupMenuHeader = 2130772094;
			public const int textAppearanceSearchResultSubtitle = 2130772119;
			public const int textAppearanceSearchResultTitle = 2130772118;
			public const int textAppearanceSmallPopupMenu = 2130772093;
			public const int textColorAlertDialogListItem = 2130772150;
			public const int textColorError = 2130772283;
			public const int textColorSearchUrl = 2130772120;
			public const int theme = 2130772245;
			public const int thickness = 2130772182;
			public const int thumbTextPadding = 2130772220;
			public const int thumbTint = 2130772215;
			public const int thumbTintMode = 2130772216;
			public const int tickMark = 2130772044;
			public const int tickMarkTint = 2130772045;
			public const int tickMarkTintMode = 2130772046;
			public const int tint = 2130772042;
			public const int tintMode = 2130772043;
			public const int title = 2130772005;
			public const int titleEnabled = 2130772270;
			public const int titleMargin = 2130772228;
			public const int titleMarginBottom = 2130772232;
			public const int titleMarginEnd = 2130772230;
			public const int titleMarginStart = 2130772229;
			public const int titleMarginTop = 2130772231;
			public const int titleMargins = 2130772233;
			public const int titleTextAppearance = 2130772226;
			public const int titleTextColor = 2130772241;
			public const int titleTextStyle = 2130772009;
			public const int toolbarId = 2130772265;
			public const int toolbarNavigationButtonStyle = 2130772112;
			public const int toolbarStyle = 2130772111;
			public const int tooltipForegroundColor = 2130772169;
			public const int tooltipFrameBackground = 2130772168;
			public const int tooltipText = 2130772193;
			public const int track = 2130772217;
			public const int trackTint = 2130772218;
			public const int trackTintMode = 2130772219;
			public const int useCompatPadding = 2130772288;
			public const int voiceIcon = 2130772210;
			public const int vpiCentered = 2130772340;
			public const int vpiCirclePageIndicatorStyle = 2130772339;
			public const int vpiFillColor = 2130772345;
			public const int vpiOrientation = 2130772342;
			public const int vpiPageColor = 2130772341;
			public const int vpiRadius = 2130772344;
			public const int vpiSnap = 2130772343;
			public const int vpiStrokeColor = 2130772346;
			public const int vpiStrokeWidth = 2130772347;
			public const int windowActionBar = 2130772054;
			public const int windowActionBarOverlay = 2130772056;
			public const int windowActionModeOverlay = 2130772057;
			public const int windowFixedHeightMajor = 2130772061;
			public const int windowFixedHeightMinor = 2130772059;
			public const int windowFixedWidthMajor = 2130772058;
			public const int windowFixedWidthMinor = 2130772060;
			public const int windowMinWidthMajor = 2130772062;
			public const int windowMinWidthMinor = 2130772063;
			public const int windowNoTitle = 2130772055;

			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute()
			{
			}
		}

		public class Boolean
		{
			public const int abc_action_bar_embed_tabs = 2131689472;
			public const int abc_allow_stacked_button_bar = 2131689473;
			public const int abc_config_actionMenuItemAllCaps = 2131689474;
			public const int abc_config_closeDialogWhenTouchOutside = 2131689475;
			public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131689476;
			public const int default_circle_indicator_centered = 2131689477;
			public const int default_circle_indicator_snap = 2131689478;

			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Boolean()
			{
			}
		}

		public class Color
		{
			public const int abc_background_cache_hint_selector_material_dark = 2131624022;
			public const int abc_background_cache_hint_selector_material_light = 2131624023;
			public const int abc_btn_colored_borderless_text_material = 2131624024;
			public const int abc_btn_colored_text_material = 2131624025;
			public const int abc_color_highlight_material = 2131624026;
			public const int abc_hint_foreground_material_dark = 2131624027;
			public const int abc_hint_foreground_material_light = 2131624028;
			public const int abc_input_method_navigation_guard = 2131623940;
			public const int abc_primary_text_disable_only_material_dark = 2131624029;
			public const int abc_primary_text_disable_only_material_light = 2131624030;
			public const int abc_primary_text_material_dark = 2131624031;
			public const int abc_primary_text_material_light = 2131624032;
			public const int abc_search_url_text = 2131624033;
			public const int abc_search_url_text_normal = 2131623941;
			public const int abc_search_url_text_pressed = 2131623942;
			public const int abc_search_url_text_selected = 2131623943;
			public const int abc_secondary_text_material_dark = 2131624034;
			public const int abc_secondary_text_material_light = 2131624035;
			public const int abc_tint_btn_checkable = 2131624036;
			public const int abc_tint_default = 2131624037;
			public const int abc_tint_edittext = 2131624038;
			public const int abc_tint_seek_thumb = 2131624039;
			public const int abc_tint_spinner = 2131624040;
			public const int abc_tint_switch_track = 2131624041;
			public const int accent_material_dark = 2131623944;
			public const int accent_material_light = 2131623945;
			public const int background_floating_material_dark = 2131623946;
			public const int background_floating_material_light = 2131623947;
			public const int background_material_dark = 2131623948;
			public const int background_material_light = 2131623949;
			public const int bright_foreground_disabled_material_dark = 2131623950;
			public const int bright_foreground_disabled_material_light = 2131623951;
			public const int bright_foreground_inverse_material_dark = 2131623952;
			public const int bright_foreground_inverse_material_light = 2131623953;
			public const int bright_foreground_material_dark = 2131623954;
			public const int bright_foreground_material_light = 2131623955;
			public const int button_material_dark = 2131623956;
			public const int button_material_light = 2131623957;
			public const int cardview_dark_background = 2131623936;
			public const int cardview_light_background = 2131623937;
			public const int cardview_shadow_end_color = 2131623938;
			public const int cardview_shadow_start_color = 2131623939;
			public const int default_circle_indicator_fill_color = 2131624019;
			public const int default_circle_indicator_page_color = 2131624020;
			public const int default_circle_indicator_stroke_color = 2131624021;
			public const int design_bottom_navigation_shadow_color = 2131624000;
			public const int design_error = 2131624042;
			public const int design_fab_shadow_end_color = 2131624001;
			public const int design_fab_shadow_mid_color = 2131624002;
			public const int design_fab_shadow_start_color = 2131624003;
			public const int design_fab_stroke_end_inner_color = 2131624004;
			public const int design_fab_stroke_end_outer_color = 2131624005;
			public const int design_fab_stroke_top_inner_color = 2131624006;
			public const int design_fab_stroke_top_outer_color = 2131624007;
			public const int design_snackbar_background_color = 2131624008;
			public const int design_tint_password_toggle = 2131624043;
			public const int dim_foreground_disabled_material_dark = 2131623958;
			public const int dim_foreground_disabled_material_light = 2131623959;
			public const int dim_foreground_material_dark = 2131623960;
			public const int dim_foreground_material_light = 2131623961;
			public const int error_color_material = 2131623962;
			public const int foreground_material_dark = 2131623963;
			public const int foreground_material_light = 2131623964;
			public const int highlighted_text_material_dark = 2131623965;
			public const int highlighted_text_material_light = 2131623966;
			public const int material_blue_grey_800 = 2131623967;
			public const int material_blue_grey_900 = 2131623968;
			public const int material_blue_grey_950 = 2131623969;
			public const int material_deep_teal_200 = 2131623970;
			public const int material_deep_teal_500 = 2131623971;
			public const int material_grey_100 = 2131623972;
			public const int material_grey_300 = 2131623973;
			public const int material_grey_50 = 2131623974;
			public const int material_grey_600 = 2131623975;
			public const int material_grey_800 = 2131623976;
			public const int material_grey_850 = 2131623977;
			public const int material_grey_900 = 2131623978;
			public const int notification_action_color_filter = 2131624009;
			public const int notification_icon_bg_color = 2131624010;
			public const int notification_material_background_media_default_color = 2131623999;
			public const int primary_dark_material_dark = 2131623979;
			public const int primary_dark_material_light = 2131623980;
			public const int primary_material_dark = 2131623981;
			public const int primary_material_light = 2131623982;
			public const int primary_text_default_material_dark = 2131623983;
			public const int primary_text_default_material_light = 2131623984;
			public const int primary_text_disabled_material_dark = 2131623985;
			public const int primary_text_disabled_material_light = 2131623986;
			public const int ripple_material_dark = 2131623987;
			public const int ripple_material_light = 2131623988;
			public const int secondary_text_default_material_dark = 2131623989;
			public const int secondary_text_default_material_light = 2131623990;
			public const int secondary_text_disabled_material_dark = 2131623991;
			public const int secondary_text_disabled_material_light = 2131623992;
			public const int switch_thumb_disabled_material_dark = 2131623993;
			public const int switch_thumb_disabled_material_light = 2131623994;
			public const int switch_thumb_material_dark = 2131624044;
			public const int switch_thumb_material_light = 2131624045;
			public const int switch_thumb_normal_material_dark = 2131623995;
			public const int switch_thumb_normal_material_light = 2131623996;
			public const int tooltip_background_dark = 2131623997;
			public const int tooltip_background_light = 2131623998;
			public const int vpi__background_holo_dark = 2131624011;
			public const int vpi__background_holo_light = 2131624012;
			public const int vpi__bright_foreground_disabled_holo_dark = 2131624015;
			public const int vpi__bright_foreground_disabled_holo_light = 2131624016;
			public const int vpi__bright_foreground_holo_dark = 2131624013;
			public const int vpi__bright_foreground_holo_light = 2131624014;
			public const int vpi__bright_foreground_inverse_holo_dark = 2131624017;
			public const int vpi__bright_foreground_inverse_holo_light = 2131624018;

			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}
		}
	}
}
#pragma warning restore 1591
