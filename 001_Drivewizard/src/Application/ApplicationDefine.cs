/*
 * Holds the application's fixed identifiers and settings as constants and static fields grouped in
 * nested classes: screen, dialog, menu and header IDs, web page paths, traceback limits,
 * connection and document type codes, flash write record layout and setup wizard names. None of it
 * has behavior; other code compares its own values against these, so each value must stay distinct
 * from the others of its kind. const members are fixed at compile time and copied into the code
 * that uses them, so changing one needs that code rebuilt. The public static fields that are not
 * const can be reassigned at run time.
 */
using System;

namespace DriveWizard.Application
{
    public class ApplicationDefine
    {
        /// <summary>
        /// Three distinct codes (1, 2, 3), so a result that comes back can be matched to the
        /// request that caused it. A new request needs a value not yet used here.
        /// </summary>
        public const int RequestCodeBluetooth = 0x00000001;
        public const int RequestCodeLocation = 0x00000002;
        public const int RequestCodeFilePicker = 0x00000003;

        /// <summary>
        /// A public static field, not const, so it can be reassigned at run time, and every reader
        /// then sees the new value.
        /// </summary>
        public static string DefaultLocale = "eng";

        /// <summary>
        /// Both flags are const true, so any branch tested on them is settled at compile time.
        /// Showing these parameters means changing the value and rebuilding.
        /// </summary>
        public const bool DisableShowAutoTuningParam = true;

        public const bool DisableShowDWEZParam = true;

        /// <summary>
        /// Static and writable like DefaultLocale, so the 300 can be changed at run time without a
        /// rebuild.
        /// </summary>
        public static int DialgDelay = 300;

        /// <summary>
        /// Characters of a setup wizard request URL such as ".../new_get_value?paramno=b1-01":
        /// the name sits between the last '/' and the '?', parameters are split on '&amp;' and
        /// '=', "null" is the page's text for no value, and an 'x' in a register marks hex
        /// ("0x0180").
        /// </summary>
        public const char Slash = '/';
        public const char QuestionMark = '?';
        public const char And = '&';
        public const char Eqal = '=';
        public const string Null = "null";
        public const char x = 'x';

        /// <summary>
        /// FavoriteFilterBar is FilterBar with one more digit appended (G4601 to G46011), so these
        /// must be compared as whole strings. A StartsWith test on FilterBar would also match the
        /// favorite bar.
        /// </summary>
        public class HeaderId
        {
            public const string ActionBar = "H0001";
            public const string SearchBar = "G3601";

            public const string QRHeader = "H2102";

            public const string FilterBar = "G4601";
            public const string FavoriteFilterBar = "G46011";
            public const string BackupFilterBar = "G5501";
            public const string ReplaceFilterBar = "G6601";
        }

        /// <summary>
        /// Screen IDs are a G and four digits, with two more digits for variants of one screen.
        /// ReadQr G210201 and ReadQr_Droid G210202 both extend G2102, and the local and cloud
        /// backup details G540101 and G540102 both extend G5401. Every value in this class is
        /// unique.
        /// </summary>
        public class FragmentId
        {
            public const string Making = "G0000";
            public const string Tutorial = "G0201";
            public const string Login = "G0301";
            public const string AppHome = "G0401";
            public const string Settings = "G0501";
            public const string ProductInfoCheck = "G0502";
            public const string WebAccess = "G0601";

            public const string QRMenu = "G2101";
            public const string ReadQr = "G210201";
            public const string ReadQr_Droid = "G210202";
            public const string ReadQrHistory = "G2103";
            public const string QrCodeInfo = "G2104";

            public const string InverterModelSelectIndex = "G3101";
            public const string DocumentIndex = "G3102";
            public const string AlarmCategoryList = "G3201";
            public const string AlarmListIndex = "G3202";
            public const string AlarmSubListIndex = "G3203";
            public const string AlarmDetail = "G3204";

            public const string ParameterCategoryListIndex = "G3301";
            public const string ParameterCategorySubListIndex = "G3302";
            public const string ParameterListIndex = "G3303";
            public const string ParameterDetailA1 = "G3304";
            public const string ParameterDetailA2 = "G3305";
            public const string ParameterDetailB = "G3306";
            public const string StatusListIndex = "G3401";
            public const string StatusSubListIndex = "G3402";
            public const string StatusDetail = "G3403";
            public const string HistoryIndex = "G3501";
            public const string SearchResult = "G3602";
            public const string BluetoothLeSelection = "G4701";

            public const string SmartOperatorMonitor = "G4101";
            public const string SmartOperatorParameterSetting = "G4102";
            public const string SmartOperatorFavoriteMonitorParameter = "G4103";
            public const string SmartOperatorVerifyParameterList = "G4301";
            public const string SmartOperatorOperationHistory = "G4401";
            public const string SmartOperatorAutoTuningSelectTuningMode1 = "G450101";
            public const string SmartOperatorAutoTuningSelectTuningMode2 = "G450102";
            public const string SmartOperatorAutoTuningSetting = "G4502";
            public const string SmartOperatorAutoTuningResultParamDiffrence = "G4503";
            public const string SmartOperatorFilterResult = "G4602";
            public const string SmartOperatorTraceback = "G4801";
            public const string SmartOperatorTracebackSelectTarget = "G4802";
            public const string AlarmDetailListForSmartOperator = "G4901";
            public const string AlarmDetailForSmartOperator = "G4902";

            public const string SmartOperatorSetupWizard = "G4000";
            public const string SmartOperatorSetupWizardHtmlSelect = "G4001";

            public const string Ystick = "G5101";
            public const string BackupParameterSelect = "G5102";
            public const string LocalBackupParameter = "G5201";
            public const string BackupParameterDifference = "G5204";
            public const string CloudBackupParameter = "G5301";
            public const string LocalBackupParameterDetail = "G540101";
            public const string CloudBackupParameterDetail = "G540102";

            public const string FlashWrite = "G0701";
        }

        public class FooterId
        {
            public const string OperationFooter = "F0001";
        }

        public class PanelId
        {
            public const string OperationPanel = "P0001";
        }

        /// <summary>
        /// These values M0001 to M0003 are the same strings as MenuId.WebPageUpdate, WebPagNext and
        /// WebPagBack. An ID alone can't tell which class it came from, so compare it only against
        /// the class it was taken from.
        /// </summary>
        public class FlickMenuId
        {
            public const string SmartOperatorFlickMenu = "M0001";
            public const string ParameterManagerFlickMenu = "M0002";
            public const string FlashWriteFlickMenu = "M0003";
        }

        /// <summary>
        /// Item IDs run FM000 for home, FM001 to FM008 for smart operator items and FM011 to FM014
        /// for parameter manager items. SmartOperator_SetupWizard is FM015, after the parameter
        /// manager block, so the number doesn't follow the name's group.
        /// </summary>
        public class FlickMenuItemId
        {
            public const string Home = "FM000";
            public const string SmartOperator_Monitor = "FM001";
            public const string SmartOperator_ParameterStting = "FM002";
            public const string SmartOperator_Favorite = "FM003";
            public const string SmartOperator_Verify = "FM004";
            public const string SmartOperator_History = "FM005";
            public const string SmartOperator_ParameterManager = "FM006";
            public const string SmartOperator_Auto_Tuning = "FM007";
            public const string SmartOperator_Traceback = "FM008";
            public const string ParameterManager_Ystick = "FM011";
            public const string ParameterManager_Local = "FM012";
            public const string ParameterManager_Cloud = "FM013";
            public const string ParameterManager_SmartOperator = "FM014";
            public const string SmartOperator_SetupWizard = "FM015";
        }

        /// <summary>
        /// Dialog IDs are a D and four digits, with more digits for variants. The three parameter
        /// editors share D0106 with suffixes 1 to 3 (D01061 binary, D01062 decimal, D01063
        /// hexadecimal), and YstickOptionBackupInformation and YstickOptionRestoreInformation share
        /// D0125. The values are not in numeric order, so scan the whole class for a free ID before
        /// adding one.
        /// </summary>
        public class DialogId
        {
            public const string Logout = "D0113";
            public const string Login = "D0112";
            public const string Progress = "D0401";
            public const string Policy = "D0501";
            public const string PolicySettings = "D0502";
            public const string InverterConnection = "D0101";
            public const string VersionInformation = "D0120";
            public const string InverterInformation = "D0128";
            public const string BluetoothIdInput = "D0129";
            public const string License = "D0136";
            public const string InverterNameEditor = "D0138";
            public const string WarningDrive = "D0130";

            public const string ParameterBinaryEditor = "D01061";
            public const string ParameterDecimalEditor = "D01062";
            public const string ParameterHexadecimalEditor = "D01063";

            public const string ParameterSelectEditor = "D0107";

            public const string ParameterWriteBack = "D0108";

            public const string Note = "D0124";

            public const string YstickOptionBackupInformation = "D012501";
            public const string YstickOptionRestoreInformation = "D012502";

            public const string MonitorDetail = "D0126";

            public const string PreviewImage = "D0141";
            public const string Help = "D0142";

            public const string TracebackSelectBit = "D0143";
            public const string TracebackTriggerSetting = "D0144";
            public const string TracebackGraphSetting = "D0145";
            public const string TracebackSetting = "D0146";
            public const string TracebackTriggerLevel = "D0147";
            public const string TracebackValue = "D0148";


            public const string WarningAutoTuning = "D0149";
            public const string AutoTuningStep = "D0150";

            public const string PermissionDescription = "D0131";
            public const string LocationDescription = "D0132";

            public const string ProgressStep = "D0157";

            public const string SwitchInformation = "D0158";

            public const string CheckSelect = "D0159";

            public const string BackupEzPasswordInput = "D0160";

            public const string PasswordInput = "D0161";

            public const string GemCheckSelect = "D0162";
        }

        /// <summary>
        /// Option menu item IDs are grouped by the tens digit: M0001 to M0008, then M0011 to M0012
        /// for backup verify and restore, M0021 to M0026 for the local backup actions, M0031 to
        /// M0032 for cloud, and M0041 to M0045 for traceback and zip.
        /// </summary>
        public class MenuId
        {
            public const string WebPageUpdate = "M0001";
            public const string WebPagNext = "M0002";
            public const string WebPagBack = "M0003";
            public const string Help = "M0004";
            public const string Update = "M0005";
            public const string InverterInfo = "M0006";
            public const string Undo = "M0007";
            public const string SelectTuningMode = "M0008";
            public const string BackupVerify = "M0011";
            public const string BackupRestore = "M0012";
            public const string BackupUpload = "M0021";
            public const string LocalBackupRemove = "M0022";
            public const string BackupDifference = "M0023";
            public const string BackupImport = "M0024";
            public const string BackupExport = "M0025";
            public const string ActiveParameterSetting = "M0026";

            public const string BackupDownload = "M0031";
            public const string CloudBackupRemove = "M0032";

            public const string TracebackGraphSetting = "M0041";
            public const string TracebackDisplayPlotSetting = "M0042";
            public const string TracebackScaleReset = "M0043";
            public const string TracebackExport = "M0044";
            public const string OpenZip = "M0045";
        }

        public static class FragmentWebView_Droid
        {
            public static string POLICY = "file:///android_asset/usedpolicy.html";
            public static string OPEN_SOURCE_LICENSE = "file:///android_res/raw/license.html";
            public static string WARNING_DRIVE = "file:///android_res/raw/warning_drive.html";
        }

        public static class FragmentWebView_iOS
        {
            public static string POLICY = "file:///android_res/raw/usedpolicy.html";
            public static string OPEN_SOURCE_LICENSE = "file:///android_res/raw/license.html";
            public static string WARNING_DRIVE = "file:///android_res/raw/warning_drive.html";
        }

        /// <summary>
        /// Seven bare file names that differ only in the letter before .html. No directory is given
        /// here.
        /// </summary>
        public static class AutoTuningWarningHtml
        {
            public static string WarningA = "warning_autotuning_a.html";
            public static string WarningB = "warning_autotuning_b.html";
            public static string WarningC = "warning_autotuning_c.html";
            public static string WarningD = "warning_autotuning_d.html";
            public static string WarningE = "warning_autotuning_e.html";
            public static string WarningF = "warning_autotuning_f.html";
            public static string WarningG = "warning_autotuning_g.html";
        }

        public static class Traceback
        {
            /// <summary>
            /// BuckupPointMaximum (600000) is six times XPointMaximum (100000). Both are const, so
            /// code that relies on them keeps the values it was built with.
            /// </summary>
            public const int BuckupPointMaximum = 600000;
            public const int XPointMaximum = 100000;

            /// <summary>
            /// The two defaults describe one interval in two units and must stay in step: 20 ms ×
            /// MsToUs (1000) = 20000 µs, and 20000 / UsToS (1000000) = 0.02 s. Both are static and
            /// writable, so changing one at run time without the other leaves them disagreeing.
            /// </summary>
            public static int DefaultRequestTimeUs = 20000;
            public static int DefaultRequestTimeMs = 20;
            public const int MsToUs = 1000;
            public const int UsToS = 1000000;

            public const double XPlotPoint99999 = 99.999;
            public const double XPlotPoint999990 = 999.99;
            public const double XPlotMax = 10000.0;

            /// <summary>
            /// const false, so any check on it is settled at compile time and the guarded code
            /// never runs until this is changed and rebuilt.
            /// </summary>
            public const bool TraceStopDisplayPlotEnable = false;
            /// <summary>
            /// The default of 1000 lies inside the range 10 to 10000. These three are static and
            /// writable, so any change at run time must keep Minimum ≤ Default ≤ Maximum.
            /// </summary>
            public static int DisplayPlotMinimum = 10;
            public static int DisplayPlotMaximum = 10000;
            public static int DisplayPlotDefault = 1000;
        }

        /// <summary>
        /// Integer connection codes 0 to 4, with None as 0. Their numbering differs from
        /// InverterEnum.InverterConnectType, where Usb is 0 and Bluetooth is 1. Casting between the
        /// two picks the wrong type: code 1 here, Usb, is Bluetooth there.
        /// </summary>
        public static class ConnectionType
        {
            public const int None = 0;
            public const int Usb = 1;
            public const int Bluetooth = 2;
            public const int BluetoothLe = 3;
            public const int Wifi = 4;
        }

        /// <summary>
        /// Document codes 0 to 5. None is 0, the default of an int field, so a value never set
        /// reads as None.
        /// </summary>
        public static class DocumentType
        {
            public const int None = 0;
            public const int Alarm = 1;
            public const int Parameter = 2;
            public const int States = 3;
            public const int Monitor = 4;
            public const int Html5Help = 5;
        }

        public static class FlashWrite
        {
            public const string INVERTER_ID_XX70 = "70";
            public const string INVERTER_ID_XX60 = "60";
            public const string INVERTER_ID_XX50 = "50";
            public const string INVERTER_ID_XX40 = "40";

            /// <summary>
            /// The addresses are eight hex digits held as strings. Types Z and V/J use the same ID
            /// address, FFFF3BF0, while type A uses its own addresses.
            /// </summary>
            public const string A_GEM_SOFTWARE_NO_ADDRESS = "FFFF37E0";
            public const string A_GEM_INVERTER_ID_ADDRESS = "FFFF37F0";
            public const string Z_GEM_INVERTER_ID_ADDRESS = "FFFF3BF0";
            public const string V_J_GEM_INVERTER_ID_ADDRESS = "FFFF3BF0";

            /// <summary>
            /// These are offsets and widths in characters within one S-record line, counting from
            /// 0. The type "S2" or "S3" takes characters 0 and 1. The byte count starts at
            /// INDEX_BYTE_NUM (2) and is SIZE_BYTE_NUM (2) long, and the address starts at
            /// INDEX_ADDRESS (4). An S2 address is 6 hex digits, so its data starts at 4 + 6 = 10
            /// (INDEX_DATA_S2). An S3 address is 8 digits, which gives 12 (INDEX_DATA_S3). The
            /// checksum is the last SIZE_CRC (2) characters.
            /// </summary>
            public const int INDEX_BYTE_NUM = 2;
            public const int SIZE_BYTE_NUM = 2;
            public const int INDEX_ADDRESS = 4;
            public const int SIZE_ADDRESS_S2 = 6;
            public const int SIZE_ADDRESS_S3 = 8;
            public const int SIZE_CRC = 2;
            public const int INDEX_DATA_S2 = 10;
            public const int INDEX_DATA_S3 = 12;
            /// <summary>
            /// Each record line begins with FORMAT_HEADER. TYPE2_HEADER or TYPE3_HEADER then
            /// decides which address width and data offset above apply.
            /// </summary>
            public const string FORMAT_HEADER = "S";
            public const string TYPE2_HEADER = "S2";
            public const string TYPE3_HEADER = "S3";
            public const int LENGTH_INVERTER_ID = 4;
            /// <summary>
            /// The GEM type codes 1 to 3 follow the A, Z and V_J order of the ID address constants
            /// above.
            /// </summary>
            public const int GEM_TYPE_A = 1;
            public const int GEM_TYPE_Z = 2;
            public const int GEM_TYPE_V_J = 3;
            public const int WRITE_SIZE_128 = 128;
            public const int WRITE_SIZE_256 = 256;
            /// <summary>
            /// TARGET_NON (-1) lies outside the range 0 to 3 used by the real targets, so it can
            /// stand for no target chosen.
            /// </summary>
            public const int TARGET_NON = -1;
            public const int TARGET_INVERTER_ALL = 0;
            public const int TARGET_INVERTER_PART = 1;
            public const int TARGET_KEYPAD_FLASH = 2;
            public const int TARGET_KEYPAD_ROM = 3;
        }

        public static class QrCodeFragment
        {
            // シリアルNo の文字数
            public const int SerialNoLength = 15;
        }

        public static class QrCodeType
        {
            /// <summary>
            /// QrNotSupport is -1, outside the positive value used by QrSerial (1), so a type code
            /// can't be mistaken for a supported one.
            /// </summary>
            public const int QrSerial = 0x00000001;
            public const int QrNotSupport = -1;
        }

        public static class SetupWizard
        {
            /// <summary>
            /// Plain names with no path separators: SetupWizardDir names a directory and the two
            /// that follow are file names.
            /// </summary>
            public const string SetupWizardDir = "setup";
            public const string SetupWizardSetupXml = "setup.xml";
            public const string SetupWizardStartHtml = "setup_wizard.html";
            /// <summary>
            /// Request names as they appear between the last '/' and the '?' of the URL form
            /// described at Slash above. Both set and get come in new and old variants.
            /// </summary>
            public const string PreFixNewSetValue = "new_set_value";
            public const string PreFixOldSetValue = "old_set_value";
            public const string PreFixNewGetValue = "new_get_value";
            public const string PreFixOldGetValue = "old_get_value";
            public const string StartAutoTuning = "start_autotuning";
            public const string EndSetupWizard = "end_setupwizard";
            /// <summary>
            /// Status words, all upper case. Ordinary string equality is case-sensitive, so
            /// "success" would not match.
            /// </summary>
            public const string JavaScriptResultSuccess = "SUCCESS";
            public const string JavaScriptResultFailure = "FAILURE";
            public const string JavaScriptResultCancel = "CANCEL";
            public const string JavaScriptResultAbsence = "ABSENCE";
            public const string JavaScriptResultNonDisplay = "NON_DISPLAY";
            public const string JavaScriptResultUnEditable = "UNEDITABLE";
        }

        public static class WebAccess
        {
            public const string Kind = "Kind";
            public const string Url = "Url";
            public const string Cookie = "Cookie";
        }

        public static class WebViewEvent
        {
            /// <summary>
            /// Each value repeats its member name, so renaming a member leaves the key string that
            /// other code matches on unchanged.
            /// </summary>
            public const string MESSAGE_KEY_RESULT_CALL = "MESSAGE_KEY_RESULT_CALL";
            public const string MESSAGE_KEY_URL_LOAD = "MESSAGE_KEY_URL_LOAD";
        }
    }
}
