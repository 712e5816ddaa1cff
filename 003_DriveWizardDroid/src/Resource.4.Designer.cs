#pragma warning disable 1591

namespace DriveWizard.Droid
{
	public partial class Resource
	{
		public class Style
		{
            // aapt resource value: 0x7f0d00a4
			public const int AlertDialog_AppCompat = 2131558564;
			
			// aapt resource value: 0x7f0d00a5
			public const int AlertDialog_AppCompat_Light = 2131558565;
			
			// aapt resource value: 0x7f0d00a6
			public const int Animation_AppCompat_Dialog = 2131558566;
			
			// aapt resource value: 0x7f0d00a7
			public const int Animation_AppCompat_DropDownUp = 2131558567;

            // aapt resource value: 0x7f0d00a8
			public const int Animation_AppCompat_Tooltip = 2131558568;
			
			// aapt resource value: 0x7f0d016e
			public const int Animation_Design_BottomSheetDialog = 2131558766;
			
			// aapt resource value: 0x7f0d0195
			public const int AppCompatDialogStyle = 2131558805;
			
			// aapt resource value: 0x7f0d00a9
			public const int Base_AlertDialog_AppCompat = 2131558569;
			
			// aapt resource value: 0x7f0d00aa
			public const int Base_AlertDialog_AppCompat_Light = 2131558570;
			
			// aapt resource value: 0x7f0d00ab
			public const int Base_Animation_AppCompat_Dialog = 2131558571;
			
			// aapt resource value: 0x7f0d00ac
			public const int Base_Animation_AppCompat_DropDownUp = 2131558572;
			
			// aapt resource value: 0x7f0d00ad
			public const int Base_Animation_AppCompat_Tooltip = 2131558573;
			
			// aapt resource value: 0x7f0d000c
			public const int Base_CardView = 2131558412;
			
			// aapt resource value: 0x7f0d00ae
			public const int Base_DialogWindowTitle_AppCompat = 2131558574;
			
			// aapt resource value: 0x7f0d00af
			public const int Base_DialogWindowTitleBackground_AppCompat = 2131558575;
			
			// aapt resource value: 0x7f0d0048
			public const int Base_TextAppearance_AppCompat = 2131558472;
			
			// aapt resource value: 0x7f0d0049
			public const int Base_TextAppearance_AppCompat_Body1 = 2131558473;
			
			// aapt resource value: 0x7f0d004a
			public const int Base_TextAppearance_AppCompat_Body2 = 2131558474;
			
			// aapt resource value: 0x7f0d0036
			public const int Base_TextAppearance_AppCompat_Button = 2131558454;
			
			// aapt resource value: 0x7f0d004b
			public const int Base_TextAppearance_AppCompat_Caption = 2131558475;
			
			// aapt resource value: 0x7f0d004c
			public const int Base_TextAppearance_AppCompat_Display1 = 2131558476;
			
			// aapt resource value: 0x7f0d004d
			public const int Base_TextAppearance_AppCompat_Display2 = 2131558477;
			
			// aapt resource value: 0x7f0d004e
			public const int Base_TextAppearance_AppCompat_Display3 = 2131558478;

            // aapt resource value: 0x7f0d004f
			public const int Base_TextAppearance_AppCompat_Display4 = 2131558479;
			
			// aapt resource value: 0x7f0d0050
			public const int Base_TextAppearance_AppCompat_Headline = 2131558480;
			
			// aapt resource value: 0x7f0d001a
			public const int Base_TextAppearance_AppCompat_Inverse = 2131558426;
			
			// aapt resource value: 0x7f0d0051
			public const int Base_TextAppearance_AppCompat_Large = 2131558481;
			
			// aapt resource value: 0x7f0d001b
			public const int Base_TextAppearance_AppCompat_Large_Inverse = 2131558427;
			
			// aapt resource value: 0x7f0d0052
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131558482;
			
			// aapt resource value: 0x7f0d0053
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131558483;
			
			// aapt resource value: 0x7f0d0054
			public const int Base_TextAppearance_AppCompat_Medium = 2131558484;
			
			// aapt resource value: 0x7f0d001c
			public const int Base_TextAppearance_AppCompat_Medium_Inverse = 2131558428;
			
			// aapt resource value: 0x7f0d0055
			public const int Base_TextAppearance_AppCompat_Menu = 2131558485;
			
			// aapt resource value: 0x7f0d00b0
			public const int Base_TextAppearance_AppCompat_SearchResult = 2131558576;

            // aapt resource value: 0x7f0d0056
			public const int Base_TextAppearance_AppCompat_SearchResult_Subtitle = 2131558486;
			
			// aapt resource value: 0x7f0d0057
			public const int Base_TextAppearance_AppCompat_SearchResult_Title = 2131558487;
			
			// aapt resource value: 0x7f0d0058
			public const int Base_TextAppearance_AppCompat_Small = 2131558488;
			
			// aapt resource value: 0x7f0d001d
			public const int Base_TextAppearance_AppCompat_Small_Inverse = 2131558429;
			
			// aapt resource value: 0x7f0d0059
			public const int Base_TextAppearance_AppCompat_Subhead = 2131558489;
			
			// aapt resource value: 0x7f0d001e
			public const int Base_TextAppearance_AppCompat_Subhead_Inverse = 2131558430;
			
			// aapt resource value: 0x7f0d005a
			public const int Base_TextAppearance_AppCompat_Title = 2131558490;
			
			// aapt resource value: 0x7f0d001f
			public const int Base_TextAppearance_AppCompat_Title_Inverse = 2131558431;

            // aapt resource value: 0x7f0d00b1
			public const int Base_TextAppearance_AppCompat_Tooltip = 2131558577;
			
			// aapt resource value: 0x7f0d0095
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131558549;
			
			// aapt resource value: 0x7f0d005b
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131558491;
			
			// aapt resource value: 0x7f0d005c
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131558492;
			
			// aapt resource value: 0x7f0d005d
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title = 2131558493;
			
			// aapt resource value: 0x7f0d005e
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131558494;
			
			// aapt resource value: 0x7f0d005f
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131558495;
			
			// aapt resource value: 0x7f0d0060
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Title = 2131558496;
			
			// aapt resource value: 0x7f0d0061
			public const int Base_TextAppearance_AppCompat_Widget_Button = 2131558497;
			
			// aapt resource value: 0x7f0d009c
			public const int Base_TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131558556;
			
			// aapt resource value: 0x7f0d009d
			public const int Base_TextAppearance_AppCompat_Widget_Button_Colored = 2131558557;
			
			// aapt resource value: 0x7f0d0096
			public const int Base_TextAppearance_AppCompat_Widget_Button_Inverse = 2131558550;

            // aapt resource value: 0x7f0d00b2
			public const int Base_TextAppearance_AppCompat_Widget_DropDownItem = 2131558578;
			
			// aapt resource value: 0x7f0d0062
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131558498;
			
			// aapt resource value: 0x7f0d0063
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131558499;
			
			// aapt resource value: 0x7f0d0064
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131558500;
			
			// aapt resource value: 0x7f0d0065
			public const int Base_TextAppearance_AppCompat_Widget_Switch = 2131558501;
			
			// aapt resource value: 0x7f0d0066
			public const int Base_TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131558502;
			
			// aapt resource value: 0x7f0d00b3
			public const int Base_TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131558579;
			
			// aapt resource value: 0x7f0d0067
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131558503;
			
			// aapt resource value: 0x7f0d0068
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Title = 2131558504;
			
			// aapt resource value: 0x7f0d0069
			public const int Base_Theme_AppCompat = 2131558505;

            // aapt resource value: 0x7f0d00b4
			public const int Base_Theme_AppCompat_CompactMenu = 2131558580;
			
			// aapt resource value: 0x7f0d0020
			public const int Base_Theme_AppCompat_Dialog = 2131558432;

            // aapt resource value: 0x7f0d0021
			public const int Base_Theme_AppCompat_Dialog_Alert = 2131558433;
			
			// aapt resource value: 0x7f0d00b5
			public const int Base_Theme_AppCompat_Dialog_FixedSize = 2131558581;
			
			// aapt resource value: 0x7f0d0022
			public const int Base_Theme_AppCompat_Dialog_MinWidth = 2131558434;
			
			// aapt resource value: 0x7f0d0010
			public const int Base_Theme_AppCompat_DialogWhenLarge = 2131558416;
			
			// aapt resource value: 0x7f0d006a
			public const int Base_Theme_AppCompat_Light = 2131558506;
			
			// aapt resource value: 0x7f0d00b6
			public const int Base_Theme_AppCompat_Light_DarkActionBar = 2131558582;
			
			// aapt resource value: 0x7f0d0023
			public const int Base_Theme_AppCompat_Light_Dialog = 2131558435;
			
			// aapt resource value: 0x7f0d0024
			public const int Base_Theme_AppCompat_Light_Dialog_Alert = 2131558436;
			
			// aapt resource value: 0x7f0d00b7
			public const int Base_Theme_AppCompat_Light_Dialog_FixedSize = 2131558583;
			
			// aapt resource value: 0x7f0d0025
			public const int Base_Theme_AppCompat_Light_Dialog_MinWidth = 2131558437;
			
			// aapt resource value: 0x7f0d0011
			public const int Base_Theme_AppCompat_Light_DialogWhenLarge = 2131558417;
			
			// aapt resource value: 0x7f0d00b8
			public const int Base_ThemeOverlay_AppCompat = 2131558584;

            // aapt resource value: 0x7f0d00b9
			public const int Base_ThemeOverlay_AppCompat_ActionBar = 2131558585;
			
			// aapt resource value: 0x7f0d00ba
			public const int Base_ThemeOverlay_AppCompat_Dark = 2131558586;
			
			// aapt resource value: 0x7f0d00bb
			public const int Base_ThemeOverlay_AppCompat_Dark_ActionBar = 2131558587;
			
			// aapt resource value: 0x7f0d0026
			public const int Base_ThemeOverlay_AppCompat_Dialog = 2131558438;
			
			// aapt resource value: 0x7f0d0027
			public const int Base_ThemeOverlay_AppCompat_Dialog_Alert = 2131558439;
			
			// aapt resource value: 0x7f0d00bc
			public const int Base_ThemeOverlay_AppCompat_Light = 2131558588;
			
			// aapt resource value: 0x7f0d0028
			public const int Base_V11_Theme_AppCompat_Dialog = 2131558440;
			
			// aapt resource value: 0x7f0d0029
			public const int Base_V11_Theme_AppCompat_Light_Dialog = 2131558441;
			
			// aapt resource value: 0x7f0d002a
			public const int Base_V11_ThemeOverlay_AppCompat_Dialog = 2131558442;
			
			// aapt resource value: 0x7f0d0032
			public const int Base_V12_Widget_AppCompat_AutoCompleteTextView = 2131558450;
			
			// aapt resource value: 0x7f0d0033
			public const int Base_V12_Widget_AppCompat_EditText = 2131558451;
			
			// aapt resource value: 0x7f0d016f
			public const int Base_V14_Widget_Design_AppBarLayout = 2131558767;
			
			// aapt resource value: 0x7f0d006b
			public const int Base_V21_Theme_AppCompat = 2131558507;
			
			// aapt resource value: 0x7f0d006c
			public const int Base_V21_Theme_AppCompat_Dialog = 2131558508;
			
			// aapt resource value: 0x7f0d006d
			public const int Base_V21_Theme_AppCompat_Light = 2131558509;

            // aapt resource value: 0x7f0d006e
			public const int Base_V21_Theme_AppCompat_Light_Dialog = 2131558510;
			
			// aapt resource value: 0x7f0d006f
			public const int Base_V21_ThemeOverlay_AppCompat_Dialog = 2131558511;
			
			// aapt resource value: 0x7f0d016b
			public const int Base_V21_Widget_Design_AppBarLayout = 2131558763;
			
			// aapt resource value: 0x7f0d0093
			public const int Base_V22_Theme_AppCompat = 2131558547;
			
			// aapt resource value: 0x7f0d0094
			public const int Base_V22_Theme_AppCompat_Light = 2131558548;
			
			// aapt resource value: 0x7f0d0097
			public const int Base_V23_Theme_AppCompat = 2131558551;
			
			// aapt resource value: 0x7f0d0098
			public const int Base_V23_Theme_AppCompat_Light = 2131558552;
			
			// aapt resource value: 0x7f0d00a0
			public const int Base_V26_Theme_AppCompat = 2131558560;
			
			// aapt resource value: 0x7f0d00a1
			public const int Base_V26_Theme_AppCompat_Light = 2131558561;
			
			// aapt resource value: 0x7f0d00a2
			public const int Base_V26_Widget_AppCompat_Toolbar = 2131558562;
			
			// aapt resource value: 0x7f0d016d
			public const int Base_V26_Widget_Design_AppBarLayout = 2131558765;
			
			// aapt resource value: 0x7f0d00bd
			public const int Base_V7_Theme_AppCompat = 2131558589;
			
			// aapt resource value: 0x7f0d00be
			public const int Base_V7_Theme_AppCompat_Dialog = 2131558590;

            // aapt resource value: 0x7f0d00bf
			public const int Base_V7_Theme_AppCompat_Light = 2131558591;
			
			// aapt resource value: 0x7f0d00c0
			public const int Base_V7_Theme_AppCompat_Light_Dialog = 2131558592;
			
			// aapt resource value: 0x7f0d00c1
			public const int Base_V7_ThemeOverlay_AppCompat_Dialog = 2131558593;
			
			// aapt resource value: 0x7f0d00c2
			public const int Base_V7_Widget_AppCompat_AutoCompleteTextView = 2131558594;

            // aapt resource value: 0x7f0d00c3
			public const int Base_V7_Widget_AppCompat_EditText = 2131558595;
			
			// aapt resource value: 0x7f0d00c4
			public const int Base_V7_Widget_AppCompat_Toolbar = 2131558596;
			
			// aapt resource value: 0x7f0d00c5
			public const int Base_Widget_AppCompat_ActionBar = 2131558597;
			
			// aapt resource value: 0x7f0d00c6
			public const int Base_Widget_AppCompat_ActionBar_Solid = 2131558598;

            // aapt resource value: 0x7f0d00c7
			public const int Base_Widget_AppCompat_ActionBar_TabBar = 2131558599;
			
			// aapt resource value: 0x7f0d0070
			public const int Base_Widget_AppCompat_ActionBar_TabText = 2131558512;
			
			// aapt resource value: 0x7f0d0071
			public const int Base_Widget_AppCompat_ActionBar_TabView = 2131558513;
			
			// aapt resource value: 0x7f0d0072
			public const int Base_Widget_AppCompat_ActionButton = 2131558514;
			
			// aapt resource value: 0x7f0d0073
			public const int Base_Widget_AppCompat_ActionButton_CloseMode = 2131558515;
			
			// aapt resource value: 0x7f0d0074
			public const int Base_Widget_AppCompat_ActionButton_Overflow = 2131558516;
			
			// aapt resource value: 0x7f0d00c8
			public const int Base_Widget_AppCompat_ActionMode = 2131558600;
			
			// aapt resource value: 0x7f0d00c9
			public const int Base_Widget_AppCompat_ActivityChooserView = 2131558601;

            // aapt resource value: 0x7f0d0034
			public const int Base_Widget_AppCompat_AutoCompleteTextView = 2131558452;
			
			// aapt resource value: 0x7f0d0075
			public const int Base_Widget_AppCompat_Button = 2131558517;
			
			// aapt resource value: 0x7f0d0076
			public const int Base_Widget_AppCompat_Button_Borderless = 2131558518;
			
			// aapt resource value: 0x7f0d0077
			public const int Base_Widget_AppCompat_Button_Borderless_Colored = 2131558519;
			
			// aapt resource value: 0x7f0d00ca
			public const int Base_Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131558602;
			
			// aapt resource value: 0x7f0d0099
			public const int Base_Widget_AppCompat_Button_Colored = 2131558553;
			
			// aapt resource value: 0x7f0d0078
			public const int Base_Widget_AppCompat_Button_Small = 2131558520;
			
			// aapt resource value: 0x7f0d0079
			public const int Base_Widget_AppCompat_ButtonBar = 2131558521;
			
			// aapt resource value: 0x7f0d00cb
			public const int Base_Widget_AppCompat_ButtonBar_AlertDialog = 2131558603;
			
			// aapt resource value: 0x7f0d007a
			public const int Base_Widget_AppCompat_CompoundButton_CheckBox = 2131558522;
			
			// aapt resource value: 0x7f0d007b
			public const int Base_Widget_AppCompat_CompoundButton_RadioButton = 2131558523;
			
			// aapt resource value: 0x7f0d00cc
			public const int Base_Widget_AppCompat_CompoundButton_Switch = 2131558604;
			
			// aapt resource value: 0x7f0d000f
			public const int Base_Widget_AppCompat_DrawerArrowToggle = 2131558415;
			
			// aapt resource value: 0x7f0d00cd
			public const int Base_Widget_AppCompat_DrawerArrowToggle_Common = 2131558605;
			
			// aapt resource value: 0x7f0d007c
			public const int Base_Widget_AppCompat_DropDownItem_Spinner = 2131558524;
			
			// aapt resource value: 0x7f0d0035
			public const int Base_Widget_AppCompat_EditText = 2131558453;
			
			// aapt resource value: 0x7f0d007d
			public const int Base_Widget_AppCompat_ImageButton = 2131558525;
			
			// aapt resource value: 0x7f0d00ce
			public const int Base_Widget_AppCompat_Light_ActionBar = 2131558606;
			
			// aapt resource value: 0x7f0d00cf
			public const int Base_Widget_AppCompat_Light_ActionBar_Solid = 2131558607;
			
			// aapt resource value: 0x7f0d00d0
			public const int Base_Widget_AppCompat_Light_ActionBar_TabBar = 2131558608;

            // aapt resource value: 0x7f0d007e
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText = 2131558526;
			
			// aapt resource value: 0x7f0d007f
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131558527;
			
			// aapt resource value: 0x7f0d0080
			public const int Base_Widget_AppCompat_Light_ActionBar_TabView = 2131558528;
			
			// aapt resource value: 0x7f0d0081
			public const int Base_Widget_AppCompat_Light_PopupMenu = 2131558529;
			
			// aapt resource value: 0x7f0d0082
			public const int Base_Widget_AppCompat_Light_PopupMenu_Overflow = 2131558530;
			
			// aapt resource value: 0x7f0d00d1
			public const int Base_Widget_AppCompat_ListMenuView = 2131558609;
			
			// aapt resource value: 0x7f0d0083
			public const int Base_Widget_AppCompat_ListPopupWindow = 2131558531;
			
			// aapt resource value: 0x7f0d0084
			public const int Base_Widget_AppCompat_ListView = 2131558532;
			
			// aapt resource value: 0x7f0d0085
			public const int Base_Widget_AppCompat_ListView_DropDown = 2131558533;
			
			// aapt resource value: 0x7f0d0086
			public const int Base_Widget_AppCompat_ListView_Menu = 2131558534;
			
			// aapt resource value: 0x7f0d0087
			public const int Base_Widget_AppCompat_PopupMenu = 2131558535;
			
			// aapt resource value: 0x7f0d0088
			public const int Base_Widget_AppCompat_PopupMenu_Overflow = 2131558536;
			
			// aapt resource value: 0x7f0d00d2
			public const int Base_Widget_AppCompat_PopupWindow = 2131558610;
			
			// aapt resource value: 0x7f0d002b
			public const int Base_Widget_AppCompat_ProgressBar = 2131558443;
			
			// aapt resource value: 0x7f0d002c
			public const int Base_Widget_AppCompat_ProgressBar_Horizontal = 2131558444;
			
			// aapt resource value: 0x7f0d0089
			public const int Base_Widget_AppCompat_RatingBar = 2131558537;
			
			// aapt resource value: 0x7f0d009a
			public const int Base_Widget_AppCompat_RatingBar_Indicator = 2131558554;
			
			// aapt resource value: 0x7f0d009b
			public const int Base_Widget_AppCompat_RatingBar_Small = 2131558555;
			
			// aapt resource value: 0x7f0d00d3
			public const int Base_Widget_AppCompat_SearchView = 2131558611;
			
			// aapt resource value: 0x7f0d00d4
			public const int Base_Widget_AppCompat_SearchView_ActionBar = 2131558612;
			
			// aapt resource value: 0x7f0d008a
			public const int Base_Widget_AppCompat_SeekBar = 2131558538;
			
			// aapt resource value: 0x7f0d00d5
			public const int Base_Widget_AppCompat_SeekBar_Discrete = 2131558613;
			
			// aapt resource value: 0x7f0d008b
			public const int Base_Widget_AppCompat_Spinner = 2131558539;
			
			// aapt resource value: 0x7f0d0012
			public const int Base_Widget_AppCompat_Spinner_Underlined = 2131558418;
			
			// aapt resource value: 0x7f0d008c
			public const int Base_Widget_AppCompat_TextView_SpinnerItem = 2131558540;
			
			// aapt resource value: 0x7f0d00a3
			public const int Base_Widget_AppCompat_Toolbar = 2131558563;
			
			// aapt resource value: 0x7f0d008d
			public const int Base_Widget_AppCompat_Toolbar_Button_Navigation = 2131558541;
			
			// aapt resource value: 0x7f0d016c
			public const int Base_Widget_Design_AppBarLayout = 2131558764;
			
			// aapt resource value: 0x7f0d0170
			public const int Base_Widget_Design_TabLayout = 2131558768;
			
			// aapt resource value: 0x7f0d000b
			public const int CardView = 2131558411;
			
			// aapt resource value: 0x7f0d000d
			public const int CardView_Dark = 2131558413;
			
			// aapt resource value: 0x7f0d000e
			public const int CardView_Light = 2131558414;
			
			// aapt resource value: 0x7f0d0192
			public const int MainTheme = 2131558802;
			
			// aapt resource value: 0x7f0d0193
			public const int MainTheme_Base = 2131558803;
			
			// aapt resource value: 0x7f0d0194
			public const int MyTextAppearance_Material_Button = 2131558804;
			
			// aapt resource value: 0x7f0d002d
			public const int Platform_AppCompat = 2131558445;
			
			// aapt resource value: 0x7f0d002e
			public const int Platform_AppCompat_Light = 2131558446;
			
			// aapt resource value: 0x7f0d008e
			public const int Platform_ThemeOverlay_AppCompat = 2131558542;
			
			// aapt resource value: 0x7f0d008f
			public const int Platform_ThemeOverlay_AppCompat_Dark = 2131558543;
			
			// aapt resource value: 0x7f0d0090
			public const int Platform_ThemeOverlay_AppCompat_Light = 2131558544;
			
			// aapt resource value: 0x7f0d002f
			public const int Platform_V11_AppCompat = 2131558447;
			
			// aapt resource value: 0x7f0d0030
			public const int Platform_V11_AppCompat_Light = 2131558448;
			
			// aapt resource value: 0x7f0d0037
			public const int Platform_V14_AppCompat = 2131558455;
			
			// aapt resource value: 0x7f0d0038
			public const int Platform_V14_AppCompat_Light = 2131558456;
			
			// aapt resource value: 0x7f0d0091
			public const int Platform_V21_AppCompat = 2131558545;
			
			// aapt resource value: 0x7f0d0092
			public const int Platform_V21_AppCompat_Light = 2131558546;
			
			// aapt resource value: 0x7f0d009e
			public const int Platform_V25_AppCompat = 2131558558;
			
			// aapt resource value: 0x7f0d009f
			public const int Platform_V25_AppCompat_Light = 2131558559;
			
			// aapt resource value: 0x7f0d0031
			public const int Platform_Widget_AppCompat_Spinner = 2131558449;
			
			// aapt resource value: 0x7f0d003a
			public const int RtlOverlay_DialogWindowTitle_AppCompat = 2131558458;

            // aapt resource value: 0x7f0d003b
			public const int RtlOverlay_Widget_AppCompat_ActionBar_TitleItem = 2131558459;
			
			// aapt resource value: 0x7f0d003c
			public const int RtlOverlay_Widget_AppCompat_DialogTitle_Icon = 2131558460;
			
			// aapt resource value: 0x7f0d003d
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem = 2131558461;
			
			// aapt resource value: 0x7f0d003e
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_InternalGroup = 2131558462;
			
			// aapt resource value: 0x7f0d003f
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_Text = 2131558463;
			
			// aapt resource value: 0x7f0d0040
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown = 2131558464;

            // aapt resource value: 0x7f0d0041
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon1 = 2131558465;
			
			// aapt resource value: 0x7f0d0042
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon2 = 2131558466;
			
			// aapt resource value: 0x7f0d0043
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Query = 2131558467;
			
			// aapt resource value: 0x7f0d0044
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Text = 2131558468;
			
			// aapt resource value: 0x7f0d0045
			public const int RtlOverlay_Widget_AppCompat_SearchView_MagIcon = 2131558469;
			
			// aapt resource value: 0x7f0d0046
			public const int RtlUnderlay_Widget_AppCompat_ActionButton = 2131558470;
			
			// aapt resource value: 0x7f0d0047
			public const int RtlUnderlay_Widget_AppCompat_ActionButton_Overflow = 2131558471;
			
			// aapt resource value: 0x7f0d00d6
			public const int TextAppearance_AppCompat = 2131558614;
			
			// aapt resource value: 0x7f0d00d7
			public const int TextAppearance_AppCompat_Body1 = 2131558615;
			
			// aapt resource value: 0x7f0d00d8
			public const int TextAppearance_AppCompat_Body2 = 2131558616;

            // aapt resource value: 0x7f0d00d9
			public const int TextAppearance_AppCompat_Button = 2131558617;
			
			// aapt resource value: 0x7f0d00da
			public const int TextAppearance_AppCompat_Caption = 2131558618;
			
			// aapt resource value: 0x7f0d00db
			public const int TextAppearance_AppCompat_Display1 = 2131558619;
			
			// aapt resource value: 0x7f0d00dc
			public const int TextAppearance_AppCompat_Display2 = 2131558620;
			
			// aapt resource value: 0x7f0d00dd
			public const int TextAppearance_AppCompat_Display3 = 2131558621;
			
			// aapt resource value: 0x7f0d00de
			public const int TextAppearance_AppCompat_Display4 = 2131558622;
			
			// aapt resource value: 0x7f0d00df
			public const int TextAppearance_AppCompat_Headline = 2131558623;
			
			// aapt resource value: 0x7f0d00e0
			public const int TextAppearance_AppCompat_Inverse = 2131558624;
			
			// aapt resource value: 0x7f0d00e1
			public const int TextAppearance_AppCompat_Large = 2131558625;
			
			// aapt resource value: 0x7f0d00e2
			public const int TextAppearance_AppCompat_Large_Inverse = 2131558626;
			
			// aapt resource value: 0x7f0d00e3
			public const int TextAppearance_AppCompat_Light_SearchResult_Subtitle = 2131558627;
			
			// aapt resource value: 0x7f0d00e4
			public const int TextAppearance_AppCompat_Light_SearchResult_Title = 2131558628;
			
			// aapt resource value: 0x7f0d00e5
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131558629;
			
			// aapt resource value: 0x7f0d00e6
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131558630;
			
			// aapt resource value: 0x7f0d00e7
			public const int TextAppearance_AppCompat_Medium = 2131558631;
			
			// aapt resource value: 0x7f0d00e8
			public const int TextAppearance_AppCompat_Medium_Inverse = 2131558632;

            // aapt resource value: 0x7f0d00e9
			public const int TextAppearance_AppCompat_Menu = 2131558633;
			
			// aapt resource value: 0x7f0d00ea
			public const int TextAppearance_AppCompat_SearchResult_Subtitle = 2131558634;
			
			// aapt resource value: 0x7f0d00eb
			public const int TextAppearance_AppCompat_SearchResult_Title = 2131558635;
			
			// aapt resource value: 0x7f0d00ec
			public const int TextAppearance_AppCompat_Small = 2131558636;
			
			// aapt resource value: 0x7f0d00ed
			public const int TextAppearance_AppCompat_Small_Inverse = 2131558637;
			
			// aapt resource value: 0x7f0d00ee
			public const int TextAppearance_AppCompat_Subhead = 2131558638;
			
			// aapt resource value: 0x7f0d00ef
			public const int TextAppearance_AppCompat_Subhead_Inverse = 2131558639;
			
			// aapt resource value: 0x7f0d00f0
			public const int TextAppearance_AppCompat_Title = 2131558640;
			
			// aapt resource value: 0x7f0d00f1
			public const int TextAppearance_AppCompat_Title_Inverse = 2131558641;

            // aapt resource value: 0x7f0d0039
			public const int TextAppearance_AppCompat_Tooltip = 2131558457;
			
			// aapt resource value: 0x7f0d00f2
			public const int TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131558642;
			
			// aapt resource value: 0x7f0d00f3
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131558643;
			
			// aapt resource value: 0x7f0d00f4
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131558644;
			
			// aapt resource value: 0x7f0d00f5
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title = 2131558645;
			
			// aapt resource value: 0x7f0d00f6
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131558646;
			
			// aapt resource value: 0x7f0d00f7
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131558647;
			
			// aapt resource value: 0x7f0d00f8
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle_Inverse = 2131558648;
			
			// aapt resource value: 0x7f0d00f9
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title = 2131558649;
			
			// aapt resource value: 0x7f0d00fa
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title_Inverse = 2131558650;

            // aapt resource value: 0x7f0d00fb
			public const int TextAppearance_AppCompat_Widget_Button = 2131558651;
			
			// aapt resource value: 0x7f0d00fc
			public const int TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131558652;
			
			// aapt resource value: 0x7f0d00fd
			public const int TextAppearance_AppCompat_Widget_Button_Colored = 2131558653;
			
			// aapt resource value: 0x7f0d00fe
			public const int TextAppearance_AppCompat_Widget_Button_Inverse = 2131558654;
			
			// aapt resource value: 0x7f0d00ff
			public const int TextAppearance_AppCompat_Widget_DropDownItem = 2131558655;
			
			// aapt resource value: 0x7f0d0100
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131558656;
			
			// aapt resource value: 0x7f0d0101
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131558657;
			
			// aapt resource value: 0x7f0d0102
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131558658;
			
			// aapt resource value: 0x7f0d0103
			public const int TextAppearance_AppCompat_Widget_Switch = 2131558659;
			
			// aapt resource value: 0x7f0d0104
			public const int TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131558660;

            // aapt resource value: 0x7f0d0188
			public const int TextAppearance_Compat_Notification = 2131558792;
			
			// aapt resource value: 0x7f0d0189
			public const int TextAppearance_Compat_Notification_Info = 2131558793;
			
			// aapt resource value: 0x7f0d0165
			public const int TextAppearance_Compat_Notification_Info_Media = 2131558757;
			
			// aapt resource value: 0x7f0d018e
			public const int TextAppearance_Compat_Notification_Line2 = 2131558798;
			
			// aapt resource value: 0x7f0d0169
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131558761;
			
			// aapt resource value: 0x7f0d0166
			public const int TextAppearance_Compat_Notification_Media = 2131558758;
			
			// aapt resource value: 0x7f0d018a
			public const int TextAppearance_Compat_Notification_Time = 2131558794;
			
			// aapt resource value: 0x7f0d0167
			public const int TextAppearance_Compat_Notification_Time_Media = 2131558759;
			
			// aapt resource value: 0x7f0d018b
			public const int TextAppearance_Compat_Notification_Title = 2131558795;
			
			// aapt resource value: 0x7f0d0168
			public const int TextAppearance_Compat_Notification_Title_Media = 2131558760;

            // aapt resource value: 0x7f0d0171
			public const int TextAppearance_Design_CollapsingToolbar_Expanded = 2131558769;
			
			// aapt resource value: 0x7f0d0172
			public const int TextAppearance_Design_Counter = 2131558770;
			
			// aapt resource value: 0x7f0d0173
			public const int TextAppearance_Design_Counter_Overflow = 2131558771;
			
			// aapt resource value: 0x7f0d0174
			public const int TextAppearance_Design_Error = 2131558772;
			
			// aapt resource value: 0x7f0d0175
			public const int TextAppearance_Design_Hint = 2131558773;

            // aapt resource value: 0x7f0d0176
			public const int TextAppearance_Design_Snackbar_Message = 2131558774;
			
			// aapt resource value: 0x7f0d0177
			public const int TextAppearance_Design_Tab = 2131558775;
			
			// aapt resource value: 0x7f0d0000
			public const int TextAppearance_MediaRouter_PrimaryText = 2131558400;
			
			// aapt resource value: 0x7f0d0001
			public const int TextAppearance_MediaRouter_SecondaryText = 2131558401;
			
			// aapt resource value: 0x7f0d0002
			public const int TextAppearance_MediaRouter_Title = 2131558402;
			
			// aapt resource value: 0x7f0d0105
			public const int TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131558661;
			
			// aapt resource value: 0x7f0d0106
			public const int TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131558662;
			
			// aapt resource value: 0x7f0d0107
			public const int TextAppearance_Widget_AppCompat_Toolbar_Title = 2131558663;
			
			// aapt resource value: 0x7f0d0108
			public const int Theme_AppCompat = 2131558664;

            // aapt resource value: 0x7f0d0109
			public const int Theme_AppCompat_CompactMenu = 2131558665;
			
			// aapt resource value: 0x7f0d0013
			public const int Theme_AppCompat_DayNight = 2131558419;
			
			// aapt resource value: 0x7f0d0014
			public const int Theme_AppCompat_DayNight_DarkActionBar = 2131558420;
			
			// aapt resource value: 0x7f0d0015
			public const int Theme_AppCompat_DayNight_Dialog = 2131558421;
			
			// aapt resource value: 0x7f0d0016
			public const int Theme_AppCompat_DayNight_Dialog_Alert = 2131558422;
			
			// aapt resource value: 0x7f0d0017
			public const int Theme_AppCompat_DayNight_Dialog_MinWidth = 2131558423;
			
			// aapt resource value: 0x7f0d0018
			public const int Theme_AppCompat_DayNight_DialogWhenLarge = 2131558424;
			
			// aapt resource value: 0x7f0d0019
			public const int Theme_AppCompat_DayNight_NoActionBar = 2131558425;
			
			// aapt resource value: 0x7f0d010a
			public const int Theme_AppCompat_Dialog = 2131558666;
			
			// aapt resource value: 0x7f0d010b
			public const int Theme_AppCompat_Dialog_Alert = 2131558667;
			
			// aapt resource value: 0x7f0d010c
			public const int Theme_AppCompat_Dialog_MinWidth = 2131558668;
			
			// aapt resource value: 0x7f0d010d
			public const int Theme_AppCompat_DialogWhenLarge = 2131558669;
			
			// aapt resource value: 0x7f0d010e
			public const int Theme_AppCompat_Light = 2131558670;
			
			// aapt resource value: 0x7f0d010f
			public const int Theme_AppCompat_Light_DarkActionBar = 2131558671;
			
			// aapt resource value: 0x7f0d0110
			public const int Theme_AppCompat_Light_Dialog = 2131558672;
			
			// aapt resource value: 0x7f0d0111
			public const int Theme_AppCompat_Light_Dialog_Alert = 2131558673;
			
			// aapt resource value: 0x7f0d0112
			public const int Theme_AppCompat_Light_Dialog_MinWidth = 2131558674;
			
			// aapt resource value: 0x7f0d0113
			public const int Theme_AppCompat_Light_DialogWhenLarge = 2131558675;
			
			// aapt resource value: 0x7f0d0114
			public const int Theme_AppCompat_Light_NoActionBar = 2131558676;
			
			// aapt resource value: 0x7f0d0115
			public const int Theme_AppCompat_NoActionBar = 2131558677;

            // aapt resource value: 0x7f0d0178
			public const int Theme_Design = 2131558776;
			
			// aapt resource value: 0x7f0d0179
			public const int Theme_Design_BottomSheetDialog = 2131558777;
			
			// aapt resource value: 0x7f0d017a
			public const int Theme_Design_Light = 2131558778;
			
			// aapt resource value: 0x7f0d017b
			public const int Theme_Design_Light_BottomSheetDialog = 2131558779;
			
			// aapt resource value: 0x7f0d017c
			public const int Theme_Design_Light_NoActionBar = 2131558780;
			
			// aapt resource value: 0x7f0d017d
			public const int Theme_Design_NoActionBar = 2131558781;
			
			// aapt resource value: 0x7f0d0003
			public const int Theme_MediaRouter = 2131558403;
			
			// aapt resource value: 0x7f0d0004
			public const int Theme_MediaRouter_Light = 2131558404;
			
			// aapt resource value: 0x7f0d0005
			public const int Theme_MediaRouter_Light_DarkControlPanel = 2131558405;
			
			// aapt resource value: 0x7f0d0006
			public const int Theme_MediaRouter_LightControlPanel = 2131558406;
			
			// aapt resource value: 0x7f0d018f
			public const int Theme_PageIndicatorDefaults = 2131558799;
			
			// aapt resource value: 0x7f0d0116
			public const int ThemeOverlay_AppCompat = 2131558678;
			
			// aapt resource value: 0x7f0d0117
			public const int ThemeOverlay_AppCompat_ActionBar = 2131558679;
			
			// aapt resource value: 0x7f0d0118
			public const int ThemeOverlay_AppCompat_Dark = 2131558680;
			
			// aapt resource value: 0x7f0d0119
			public const int ThemeOverlay_AppCompat_Dark_ActionBar = 2131558681;
			
			// aapt resource value: 0x7f0d011a
			public const int ThemeOverlay_AppCompat_Dialog = 2131558682;
			
			// aapt resource value: 0x7f0d011b
			public const int ThemeOverlay_AppCompat_Dialog_Alert = 2131558683;
			// aapt resource value: 0x7f0d011c
            public const int ThemeOverlay_AppCompat_Light = 2131558684;
			
			// aapt resource value: 0x7f0d0007
			public const int ThemeOverlay_MediaRouter_Dark = 2131558407;
			
			// aapt resource value: 0x7f0d0008
            public const int ThemeOverlay_MediaRouter_Light = 2131558408;
			
			// aapt resource value: 0x7f0d0190
			public const int Widget = 2131558800;
			// aapt resource value: 0x7f0d011d
			public const int Widget_AppCompat_ActionBar = 2131558685;
			
			// aapt resource value: 0x7f0d011e
			public const int Widget_AppCompat_ActionBar_Solid = 2131558686;
			
			// aapt resource value: 0x7f0d011f
			public const int Widget_AppCompat_ActionBar_TabBar = 2131558687;
			
			// aapt resource value: 0x7f0d0120
			public const int Widget_AppCompat_ActionBar_TabText = 2131558688;
			
			// aapt resource value: 0x7f0d0121
            public const int Widget_AppCompat_ActionBar_TabView = 2131558689;
			
			// aapt resource value: 0x7f0d0122
			public const int Widget_AppCompat_ActionButton = 2131558690;
			
			// aapt resource value: 0x7f0d0123
            public const int Widget_AppCompat_ActionButton_CloseMode = 2131558691;
			
			// aapt resource value: 0x7f0d0124
            public const int Widget_AppCompat_ActionButton_Overflow = 2131558692;
			
			// aapt resource value: 0x7f0d0125
            public const int Widget_AppCompat_ActionMode = 2131558693;
			
			// aapt resource value: 0x7f0d0126
            public const int Widget_AppCompat_ActivityChooserView = 2131558694;
			
			// aapt resource value: 0x7f0d0127
            public const int Widget_AppCompat_AutoCompleteTextView = 2131558695;
			
			// aapt resource value: 0x7f0d0128
            public const int Widget_AppCompat_Button = 2131558696;
			
			// aapt resource value: 0x7f0d0129
            public const int Widget_AppCompat_Button_Borderless = 2131558697;
			
			// aapt resource value: 0x7f0d012a
            public const int Widget_AppCompat_Button_Borderless_Colored = 2131558698;
			
			// aapt resource value: 0x7f0d012b
            public const int Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131558699;
			
			// aapt resource value: 0x7f0d012c
            public const int Widget_AppCompat_Button_Colored = 2131558700;

			// aapt resource value: 0x7f0d012d
            public const int Widget_AppCompat_Button_Small = 2131558701;
			
			// aapt resource value: 0x7f0d012e
            public const int Widget_AppCompat_ButtonBar = 2131558702;
			
			// aapt resource value: 0x7f0d012f
            public const int Widget_AppCompat_ButtonBar_AlertDialog = 2131558703;
			
			// aapt resource value: 0x7f0d0130
            public const int Widget_AppCompat_CompoundButton_CheckBox = 2131558704;
			
			// aapt resource value: 0x7f0d0131
            public const int Widget_AppCompat_CompoundButton_RadioButton = 2131558705;
			
			// aapt resource value: 0x7f0d0132
            public const int Widget_AppCompat_CompoundButton_Switch = 2131558706;
			
			// aapt resource value: 0x7f0d0133
            public const int Widget_AppCompat_DrawerArrowToggle = 2131558707;
			
			// aapt resource value: 0x7f0d0134
             public const int Widget_AppCompat_DropDownItem_Spinner = 2131558708;

			// aapt resource value: 0x7f0d0135
            public const int Widget_AppCompat_EditText = 2131558709;
			
			// aapt resource value: 0x7f0d0136
            public const int Widget_AppCompat_ImageButton = 2131558710;
			
			// aapt resource value: 0x7f0d0137
            public const int Widget_AppCompat_Light_ActionBar = 2131558711;
			
			// aapt resource value: 0x7f0d0138
            public const int Widget_AppCompat_Light_ActionBar_Solid = 2131558712;
			
			// aapt resource value: 0x7f0d0139
            public const int Widget_AppCompat_Light_ActionBar_Solid_Inverse = 2131558713;
			
			// aapt resource value: 0x7f0d013a
            public const int Widget_AppCompat_Light_ActionBar_TabBar = 2131558714;
			
			// aapt resource value: 0x7f0d013b
            public const int Widget_AppCompat_Light_ActionBar_TabBar_Inverse = 2131558715;
			
			// aapt resource value: 0x7f0d013c
            public const int Widget_AppCompat_Light_ActionBar_TabText = 2131558716;
			
			// aapt resource value: 0x7f0d013d
            public const int Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131558717;
			
			// aapt resource value: 0x7f0d013e
            public const int Widget_AppCompat_Light_ActionBar_TabView = 2131558718;
			
			// aapt resource value: 0x7f0d013f
            public const int Widget_AppCompat_Light_ActionBar_TabView_Inverse = 2131558719;
			
			// aapt resource value: 0x7f0d0140
            public const int Widget_AppCompat_Light_ActionButton = 2131558720;
			
			// aapt resource value: 0x7f0d0141
            public const int Widget_AppCompat_Light_ActionButton_CloseMode = 2131558721;
			
			// aapt resource value: 0x7f0d0142
            public const int Widget_AppCompat_Light_ActionButton_Overflow = 2131558722;
			
			// aapt resource value: 0x7f0d0143
            public const int Widget_AppCompat_Light_ActionMode_Inverse = 2131558723;
			
			// aapt resource value: 0x7f0d0144
            public const int Widget_AppCompat_Light_ActivityChooserView = 2131558724;
			
			// aapt resource value: 0x7f0d0145
            public const int Widget_AppCompat_Light_AutoCompleteTextView = 2131558725;
			
			// aapt resource value: 0x7f0d0146
            public const int Widget_AppCompat_Light_DropDownItem_Spinner = 2131558726;
			
			// aapt resource value: 0x7f0d0147
            public const int Widget_AppCompat_Light_ListPopupWindow = 2131558727;
			
			// aapt resource value: 0x7f0d0148
            public const int Widget_AppCompat_Light_ListView_DropDown = 2131558728;
			
			// aapt resource value: 0x7f0d0149
            public const int Widget_AppCompat_Light_PopupMenu = 2131558729;
			
			// aapt resource value: 0x7f0d014a
            public const int Widget_AppCompat_Light_PopupMenu_Overflow = 2131558730;
			
			// aapt resource value: 0x7f0d014b
            public const int Widget_AppCompat_Light_SearchView = 2131558731;
			
			// aapt resource value: 0x7f0d014c
            public const int Widget_AppCompat_Light_Spinner_DropDown_ActionBar = 2131558732;
			
			// aapt resource value: 0x7f0d014d
            public const int Widget_AppCompat_ListMenuView = 2131558733;
			
			// aapt resource value: 0x7f0d014e
            public const int Widget_AppCompat_ListPopupWindow = 2131558734;
			
			// aapt resource value: 0x7f0d014f
            public const int Widget_AppCompat_ListView = 2131558735;
			
			// aapt resource value: 0x7f0d0150
            public const int Widget_AppCompat_ListView_DropDown = 2131558736;
			
			// aapt resource value: 0x7f0d0151
            public const int Widget_AppCompat_ListView_Menu = 2131558737;
			
			// aapt resource value: 0x7f0d0152
            public const int Widget_AppCompat_PopupMenu = 2131558738;
			
			// aapt resource value: 0x7f0d0153
            public const int Widget_AppCompat_PopupMenu_Overflow = 2131558739;
			
			// aapt resource value: 0x7f0d0154
            public const int Widget_AppCompat_PopupWindow = 2131558740;
			
			// aapt resource value: 0x7f0d0155
            public const int Widget_AppCompat_ProgressBar = 2131558741;
			
			// aapt resource value: 0x7f0d0156
            public const int Widget_AppCompat_ProgressBar_Horizontal = 2131558742;
			
			// aapt resource value: 0x7f0d0157
            public const int Widget_AppCompat_RatingBar = 2131558743;
			
			// aapt resource value: 0x7f0d0158
            public const int Widget_AppCompat_RatingBar_Indicator = 2131558744;
			
			// aapt resource value: 0x7f0d0159
            public const int Widget_AppCompat_RatingBar_Small = 2131558745;
			
			// aapt resource value: 0x7f0d015a
            public const int Widget_AppCompat_SearchView = 2131558746;
			
			// aapt resource value: 0x7f0d015b
            public const int Widget_AppCompat_SearchView_ActionBar = 2131558747;
			
			// aapt resource value: 0x7f0d015c
            public const int Widget_AppCompat_SeekBar = 2131558748;
			
			// aapt resource value: 0x7f0d015d
            public const int Widget_AppCompat_SeekBar_Discrete = 2131558749;
			
			// aapt resource value: 0x7f0d015e
            public const int Widget_AppCompat_Spinner = 2131558750;
			
			// aapt resource value: 0x7f0d015f
            public const int Widget_AppCompat_Spinner_DropDown = 2131558751;
			
			// aapt resource value: 0x7f0d0160
            public const int Widget_AppCompat_Spinner_DropDown_ActionBar = 2131558752;
			
			// aapt resource value: 0x7f0d0161
            public const int Widget_AppCompat_Spinner_Underlined = 2131558753;
			
			// aapt resource value: 0x7f0d0162
            public const int Widget_AppCompat_TextView_SpinnerItem = 2131558754;
			
			// aapt resource value: 0x7f0d0163
            public const int Widget_AppCompat_Toolbar = 2131558755;
			
			// aapt resource value: 0x7f0d0164
            public const int Widget_AppCompat_Toolbar_Button_Navigation = 2131558756;
			
			// aapt resource value: 0x7f0d0191
            public const int Widget_CirclePageIndicator = 2131558801;
			
			// aapt resource value: 0x7f0d018c
            public const int Widget_Compat_NotificationActionContainer = 2131558796;
			
			// aapt resource value: 0x7f0d018d
            public const int Widget_Compat_NotificationActionText = 2131558797;
			
			// aapt resource value: 0x7f0d017e
            public const int Widget_Design_AppBarLayout = 2131558782;
			
			// aapt resource value: 0x7f0d017f
            public const int Widget_Design_BottomNavigationView = 2131558783;
			
			// aapt resource value: 0x7f0d0180
            public const int Widget_Design_BottomSheet_Modal = 2131558784;
			
			// aapt resource value: 0x7f0d0181
            public const int Widget_Design_CollapsingToolbar = 2131558785;
			
			// aapt resource value: 0x7f0d0182
            public const int Widget_Design_CoordinatorLayout = 2131558786;
			
			// aapt resource value: 0x7f0d0183
            public const int Widget_Design_FloatingActionButton = 2131558787;
			
			// aapt resource value: 0x7f0d0184
            public const int Widget_Design_NavigationView = 2131558788;
			
			// aapt resource value: 0x7f0d0185
            public const int Widget_Design_ScrimInsetsFrameLayout = 2131558789;
			
			// aapt resource value: 0x7f0d0186
            public const int Widget_Design_Snackbar = 2131558790;
			
			// aapt resource value: 0x7f0d016a
            public const int Widget_Design_TabLayout = 2131558762;
			
			// aapt resource value: 0x7f0d0187
            public const int Widget_Design_TextInputLayout = 2131558791;
			
			// aapt resource value: 0x7f0d0009
            public const int Widget_MediaRouter_Light_MediaRouteButton = 2131558409;
			
			// aapt resource value: 0x7f0d000a
            public const int Widget_MediaRouter_MediaRouteButton = 2131558410;
			
			// aapt resource value: 0x7f0d0196
            public const int splashscreen = 2131558806;
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Xml
		{
			
			// aapt resource value: 0x7f080000
            public const int file_paths = 2131230720;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
	}
}
#pragma warning restore 1591
