/*
 * Boots the application. It sets the master-detail and startup page types and registers Prism
 * navigation pages. It also binds string IDs to view and view-model pairs for headers, content
 * screens, the footer, the panel, flick menus and dialogs. While doing so it fills two private
 * tables: one maps a screen ID to a help HTML file name, the other lists the IDs allowed to
 * rotate. OnStart hands both tables to the main page's view model, which receives them only if it
 * is a MainPageViewModel at that point. Several views are registered under more than one ID, each
 * time with a different view model.
 */
using System;
using System.Collections.Generic;
using DriveWizard.UI;
using Prism.Unity;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard {
	public partial class App : XamarinApplication {

		/// <summary>
		/// Maps a screen ID to its help file name. It is filled by RegisterHelpFile, where the last
		/// write for an ID wins, and is handed to MainPageViewModel.HelpMap in OnStart. Not every
		/// registered content ID gets an entry; G0301 and G4802, for example, have none.
		/// </summary>
		private Dictionary<string, string> mHelpMap = new Dictionary<string, string>();
		/// <summary>
		/// IDs whose screens may rotate, kept free of duplicates by RegisterScreenRotateID. As
		/// registered below, it holds only G0601, the WebAccess content.
		/// </summary>
		private List<string> mScreenRotateList = new List<string>();

		/// <summary>
		/// The optional platform initializer is passed unchanged to the base constructor, including
		/// when it is null.
		/// </summary>
		public App(IPlatformInitializer initializer = null) : base(initializer) { }

		/// <summary>
		/// InitializeComponent runs first so the XAML part of this partial class is loaded before
		/// the page types are set.
		/// </summary>
		protected override void Initialized() {
			InitializeComponent();

			// DwMasterDetailPage is the shell and MainPage the startup page; both are also
			// registered for navigation in RegisterTypes.
			MasterDetailPageType = typeof(DwMasterDetailPage);
			StartupPageType = typeof(MainPage);
		}

		/// <summary>
		/// Calls base first so the base registrations are kept, then pairs each page type with its
		/// view model for Prism navigation.
		/// </summary>
		protected override void RegisterTypes() {
			base.RegisterTypes();

			Container.RegisterTypeForNavigation<DwMasterDetailPage, DwMasterDetailPageViewModel>();
			Container.RegisterTypeForNavigation<MainPage, MainPageViewModel>();
		}

		/// <summary>
		/// Each call pairs a view type with a view-model type under an ID string. Because a view
		/// type can appear under several IDs with different view models, the ID, not the view,
		/// decides which behavior a screen gets. This method also fills mHelpMap and
		/// mScreenRotateList.
		/// </summary>
		protected override void RegisterDiContener() {
			// Disposeを禁止したFragmentのIDを登録
			DiContener.NoneDisposeFragmentIdList = new List<string>() { "G0601" };

			// フラグメント類の登録
			DiContener.RegisterHeader<UI.Fragment.Header.ActionBar, UI.Fragment.Header.ActionBarViewModel>("H0001");
			DiContener.RegisterHeader<UI.Fragment.Header.SearchBar, UI.Fragment.Header.SearchBarViewModel>("G3601");
			DiContener.RegisterHeader<UI.Fragment.Header.QRHeader, UI.Fragment.Header.QRHeaderViewModel>("H2102");
			// FilterBar is registered four times, under G4601, G46011, G5501 and G6601, and only
			// the view-model type differs between these filter headers.
			DiContener.RegisterHeader<UI.Fragment.Header.FilterBar, UI.Fragment.Header.FilterBarViewModel>("G4601");
			DiContener.RegisterHeader<UI.Fragment.Header.FilterBar, UI.Fragment.Header.FavoriteFilterBarViewModel>("G46011");
			DiContener.RegisterHeader<UI.Fragment.Header.FilterBar, UI.Fragment.Header.BackupFilterBarViewModel>("G5501");
			DiContener.RegisterHeader<UI.Fragment.Header.FilterBar, UI.Fragment.Header.ReplaceFilterBarViewModel>("G6601");

			// フラグメント類の登録
			DiContener.RegisterContent<UI.Fragment.Basic.AppHome, UI.Fragment.Basic.AppHomeViewModel>("G0401");
			DiContener.RegisterContent<UI.Fragment.Basic.Login, UI.Fragment.Basic.LoginViewModel>("G0301");
			DiContener.RegisterContent<UI.Fragment.Settings.Settings, UI.Fragment.Settings.SettingsViewModel>("G0501");
			DiContener.RegisterContent<UI.Fragment.Basic.Tutorial, UI.Fragment.Basic.TutorialViewModel>("G0201");
			DiContener.RegisterContent<UI.Fragment.Basic.WebAccess, UI.Fragment.Basic.WebAccessViewModel>("G0601");
			// BasicIndex serves two IDs: G2101 with QRMenuViewModel and G3102 with
			// DocumentIndexViewModel.
			DiContener.RegisterContent<UI.Fragment.Basic.BasicIndex, UI.Fragment.Basic.QRMenuViewModel>("G2101");
			DiContener.RegisterContent<UI.Fragment.Basic.QRRead, UI.Fragment.Basic.QRReadViewModel>("G210201");
			// QRRead and QRRead_Droid are separate view and view-model pairs under G210201 and
			// G210202. Both map to the same help file below.
			DiContener.RegisterContent<UI.Fragment.Basic.QRRead_Droid, UI.Fragment.Basic.QRReadViewModel_Droid>("G210202");
			DiContener.RegisterContent<UI.Fragment.Basic.QRHistory, UI.Fragment.Basic.QRHistoryViewModel>("G2103");
			DiContener.RegisterContent<UI.Fragment.Basic.QrCodeInfo, UI.Fragment.Basic.QrCodeInfoViewModel>("G2104");
			DiContener.RegisterContent<UI.Fragment.Document.InverterModelSelectIndex, UI.Fragment.Document.InverterModelSelectIndexViewModel>("G3101");
			DiContener.RegisterContent<UI.Fragment.Basic.BasicIndex, UI.Fragment.Document.DocumentIndexViewModel>("G3102");
			// ReferenceDocumentCategoryList, ReferenceDocumentListIndex,
			// ReferenceDocumentSubListIndex and ReferenceDocumentDetail are reused across the
			// alarm (G32xx), parameter (G33xx) and status (G34xx) IDs, each time with a different
			// view model.
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentCategoryList, UI.Fragment.Document.AlarmCategoryListViewModel>("G3201");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentListIndex, UI.Fragment.Document.ArarmListIndexViewModel>("G3202");
			DiContener.RegisterContent<UI.Fragment.Document.ArarmSubListIndex, UI.Fragment.Document.ArarmSubListIndexViewModel>("G3203");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentDetail, UI.Fragment.Document.ArarmDetailViewModel>("G3204");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentCategoryList, UI.Fragment.Document.ParameterCategoryListViewModel>("G3301");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentListIndex, UI.Fragment.Document.ParameterCategorySubListViewModel>("G3302");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentSubListIndex, UI.Fragment.Document.ParameterListViewModel>("G3303");
			// Parameter details come in three separate view and view-model pairs, A1, A2 and B,
			// under G3304 to G3306.
			DiContener.RegisterContent<UI.Fragment.Document.ParameterDetailA1, UI.Fragment.Document.ParameterDetailA1ViewModel>("G3304");
			DiContener.RegisterContent<UI.Fragment.Document.ParameterDetailA2, UI.Fragment.Document.ParameterDetailA2ViewModel>("G3305");
			DiContener.RegisterContent<UI.Fragment.Document.ParameterDetailB, UI.Fragment.Document.ParameterDetailBViewModel>("G3306");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentListIndex, UI.Fragment.Document.StatusListIndexViewModel>("G3401");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentSubListIndex, UI.Fragment.Document.StatusSubListIndexViewModel>("G3402");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentDetail, UI.Fragment.Document.StatusDetailViewModel>("G3403");
			DiContener.RegisterContent<UI.Fragment.Document.ReferenceDocumentHistoryListIndex, UI.Fragment.Document.HistoryIndexViewModel>("G3501");
			DiContener.RegisterContent<UI.Fragment.Basic.SearchResult, UI.Fragment.Basic.SearchResultViewModel>("G3602");
			DiContener.RegisterContent<UI.Fragment.Basic.BluetoothLeSelection, UI.Fragment.Basic.BluetoothLeSelectionViewModel>("G4701");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.OperationMonitor, UI.Fragment.SmartOperator.OperationMonitorViewModel>("G4101");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.ParameterSetting, UI.Fragment.SmartOperator.ParameterSettingViewModel>("G4102");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.FavoriteMonitorParameter, UI.Fragment.SmartOperator.FavoriteMonitorParameterViewModel>("G4103");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.VerifyParameterList, UI.Fragment.SmartOperator.VerifyParameterListViewModel>("G4301");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.OperationHistory, UI.Fragment.SmartOperator.OperationHistoryViewModel>("G4401");
			// AutoTuningSelectTuningMode has two view models: Mode1 under G450101 and Mode2 under
			// G450102. Both IDs share one help file with G4502.
			DiContener.RegisterContent<UI.Fragment.SmartOperator.AutoTuningSelectTuningMode, UI.Fragment.SmartOperator.AutoTuningSelectTuningMode1ViewModel>("G450101");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.AutoTuningSelectTuningMode, UI.Fragment.SmartOperator.AutoTuningSelectTuningMode2ViewModel>("G450102");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.AutoTuningSetting, UI.Fragment.SmartOperator.AutoTuningSettingViewModel>("G4502");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.AutoTuningResultParamDiffrence, UI.Fragment.SmartOperator.AutoTuningResultParamDiffrenceViewModel>("G4503");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.FilterResult, UI.Fragment.SmartOperator.FilterResultViewModel>("G4602");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.Traceback, UI.Fragment.SmartOperator.TracebackViewModel>("G4801");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.TracebackSelectTarget, UI.Fragment.SmartOperator.TracebackSelectTargetViewModel>("G4802");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.SetupWizardHtmlSelect, UI.Fragment.SmartOperator.SetupWizardHtmlSelectViewModel>("G4001");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.SetupWizard, UI.Fragment.SmartOperator.SetupWizardViewModel>("G4000");
			DiContener.RegisterContent<UI.Fragment.Settings.ProductInfo, UI.Fragment.Settings.ProductInfoViewModel>("G0502");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.AlarmDetailListForSmartOperator, UI.Fragment.SmartOperator.AlarmDetailListForSmartOperatorViewModel>("G4901");
			DiContener.RegisterContent<UI.Fragment.SmartOperator.AlarmDetailForSmartOperator, UI.Fragment.SmartOperator.AlarmDetailForSmartOperatorViewModel>("G4902");
			DiContener.RegisterContent<UI.Fragment.ParameterManager.Ystick, UI.Fragment.ParameterManager.YstickViewModel>("G5101");
			// BackupParameter and BackupParameterDetail each pair with a local and a cloud view
			// model, which gives G5201/G5301 and G540101/G540102.
			DiContener.RegisterContent<UI.Fragment.ParameterManager.BackupParameter, UI.Fragment.ParameterManager.LocalBackupParameterViewModel>("G5201");
			DiContener.RegisterContent<UI.Fragment.ParameterManager.BackupParameter, UI.Fragment.ParameterManager.CloudBackupParameterViewModel>("G5301");
			DiContener.RegisterContent<UI.Fragment.ParameterManager.BackupParameterSelect, UI.Fragment.ParameterManager.BackupParameterSelectViewModel>("G5102");
			DiContener.RegisterContent<UI.Fragment.ParameterManager.BackupParameterDetail, UI.Fragment.ParameterManager.LocalBackupParameterDetailViewModel>("G540101");
			DiContener.RegisterContent<UI.Fragment.ParameterManager.BackupParameterDetail, UI.Fragment.ParameterManager.CloudBackupParameterDetailViewModel>("G540102");
			DiContener.RegisterContent<UI.Fragment.ParameterManager.BackupParameterDifference, UI.Fragment.ParameterManager.BackupParameterDifferenceViewModel>("G5204");
			// FlashWrite is the last content registration; its help file is registered under G0701
			// at the end of this method.
			DiContener.RegisterContent<UI.Fragment.FlashWrite.FlashWrite, UI.Fragment.FlashWrite.FlashWriteViewModel>("G0701");

			// 画面回転許可ID.
			RegisterScreenRotateID("G0601");

			// Only one footer and one panel are registered, under F0001 and P0001.
			DiContener.RegisterFooter<UI.Fragment.Footer.OperationFooter, UI.Fragment.Footer.OperationFooterViewModel>("F0001");

			DiContener.RegisterPanel<UI.Fragment.Panel.OperationPanel, UI.Fragment.Panel.OperationPanelViewModel>("P0001");

			// All three flick menus reuse the FlickMenu view; M0001 to M0003 differ only in their
			// view model.
			DiContener.RegisterFlickMenu<UI.FlickMenu.FlickMenu, UI.FlickMenu.SmartOperatorFlickMenuViewModel>("M0001");
			DiContener.RegisterFlickMenu<UI.FlickMenu.FlickMenu, UI.FlickMenu.ParameterManagerFlickMenuViewModel>("M0002");
			DiContener.RegisterFlickMenu<UI.FlickMenu.FlickMenu, UI.FlickMenu.FlashWriteFlickMenuViewModel>("M0003");

			// Dialog registrations follow. As with content, some dialog views are shared between
			// IDs.
			DiContener.RegisterDialog<UI.Dialog.LoginDialog, UI.Dialog.LoginDialogViewModel>("D0112");
			DiContener.RegisterDialog<UI.Dialog.PolicyDialog, UI.Dialog.PolicyDialogViewModel>("D0501");
			DiContener.RegisterDialog<UI.Dialog.ProgressDialog, UI.Dialog.ProgressDialogViewModel>("D0401");
			// PolicyDialog is reused here with a settings view model, under an ID separate from
			// D0501.
			DiContener.RegisterDialog<UI.Dialog.PolicyDialog, UI.Dialog.PolicySettingsDialogViewModel>("D0502");
			DiContener.RegisterDialog<UI.Dialog.LicenseDialog, UI.Dialog.LicenseDialogViewModel>("D0136");
			DiContener.RegisterDialog<UI.Dialog.InverterConnectionDialog, UI.Dialog.InverterConnectionDialogViewModel>("D0101");
			DiContener.RegisterDialog<UI.Dialog.InverterInformationDialog, UI.Dialog.InverterInformationDialogViewModel>("D0128");
			DiContener.RegisterDialog<UI.Dialog.BluetoothIdInputDialog, UI.Dialog.BluetoothIdInputDialogViewModel>("D0129");
			DiContener.RegisterDialog<UI.Dialog.InverterNameEditorDialog, UI.Dialog.InverterNameEditorDialogViewModel>("D0138");
			DiContener.RegisterDialog<UI.Dialog.VersionInformationDialog, UI.Dialog.VersionInformationDialogViewModel>("D0120");
			// WarningDriveDialog also serves D0149, paired there with
			// WarningAutoTuningDialogViewModel.
			DiContener.RegisterDialog<UI.Dialog.WarningDriveDialog, UI.Dialog.WarningDriveDialogViewModel>("D0130");
			// The binary, decimal and hexadecimal parameter editors are three distinct dialogs
			// under D01061, D01062 and D01063, while the select editor uses D0107.
			DiContener.RegisterDialog<UI.Dialog.ParameterBinaryEditorDialog, UI.Dialog.ParameterBinaryEditorDialogViewModel>("D01061");
			DiContener.RegisterDialog<UI.Dialog.ParameterDecimalEditorDialog, UI.Dialog.ParameterDecimalEditorDialogViewModel>("D01062");
			DiContener.RegisterDialog<UI.Dialog.ParameterHexadecimalEditorDialog, UI.Dialog.ParameterHexadecimalEditorDialogViewModel>("D01063");
			DiContener.RegisterDialog<UI.Dialog.ParameterSelectEditorDialog, UI.Dialog.ParameterSelectEditorDialogViewModel>("D0107");
			DiContener.RegisterDialog<UI.Dialog.ParameterWriteBackDialog, UI.Dialog.ParameterWriteBackDialogViewModel>("D0108");
			DiContener.RegisterDialog<UI.Dialog.MonitorDetailDialog, UI.Dialog.MonitorDetailDialogViewModel>("D0126");
			// BackupInformationDialog appears under D012501 and D012502 with different view
			// models.
			DiContener.RegisterDialog<UI.Dialog.BackupInformationDialog, UI.Dialog.BackupInformationDialogViewModel>("D012501");
			DiContener.RegisterDialog<UI.Dialog.BackupInformationDialog, UI.Dialog.BackupRestoreInformationDialogViewModel>("D012502");
			DiContener.RegisterDialog<UI.Dialog.NoteDialog, UI.Dialog.NoteDialogViewModel>("D0124");
			DiContener.RegisterDialog<UI.Dialog.PreviewImageDialog, UI.Dialog.PreviewImageDialogViewModel>("D0141");
			DiContener.RegisterDialog<UI.Dialog.HelpDialog, UI.Dialog.HelpDialogViewModel>("D0142");
			DiContener.RegisterDialog<UI.Dialog.TracebackSelectBitDialog, UI.Dialog.TracebackSelectBitDialogViewModel>("D0143");
			DiContener.RegisterDialog<UI.Dialog.TracebackTriggerSettingDialog, UI.Dialog.TracebackTriggerSettingDialogViewModel>("D0144");
			DiContener.RegisterDialog<UI.Dialog.TracebackGraphSettingDialog, UI.Dialog.TracebackGraphSettingDialogViewModel>("D0145");
			DiContener.RegisterDialog<UI.Dialog.TracebackSettingDialog, UI.Dialog.TracebackSettingDialogViewModel>("D0146");
			DiContener.RegisterDialog<UI.Dialog.TracebackTriggerLevelDialog, UI.Dialog.TracebackTriggerLevelDialogViewModel>("D0147");
			DiContener.RegisterDialog<UI.Dialog.TracebackValueDialog, UI.Dialog.TracebackValueDialogViewModel>("D0148");
			DiContener.RegisterDialog<UI.Dialog.WarningDriveDialog, UI.Dialog.WarningAutoTuningDialogViewModel>("D0149");
			DiContener.RegisterDialog<UI.Dialog.AutoTuningStepDialog, UI.Dialog.AutoTuningStepDialogViewModel>("D0150");
			// DescriptionDialog is shared by the permission and location descriptions, D0131 and
			// D0132.
			DiContener.RegisterDialog<UI.Dialog.DescriptionDialog, UI.Dialog.PermissionDescriptionDialogViewModel>("D0131");
			DiContener.RegisterDialog<UI.Dialog.DescriptionDialog, UI.Dialog.LocationDescriptionDialogViewModel>("D0132");
			DiContener.RegisterDialog<UI.Dialog.ProgressStepDialog, UI.Dialog.ProgressStepDialogViewModel>("D0157");
			DiContener.RegisterDialog<UI.Dialog.SwitchInformationDialog, UI.Dialog.SwitchInformationDialogViewModel>("D0158");
			// CheckSelectDialog is shared by D0159 and D0162, each with its own view model.
			DiContener.RegisterDialog<UI.Dialog.CheckSelectDialog, UI.Dialog.CheckSelectDialogViewModel>("D0159");
			DiContener.RegisterDialog<UI.Dialog.CheckSelectDialog, UI.Dialog.GemCheckSelectDialogViewModel>("D0162");
			DiContener.RegisterDialog<UI.Dialog.BackupEzPasswordInputDialog, UI.Dialog.BackupEzPasswordInputDialogViewModel>("D0160");
			DiContener.RegisterDialog<UI.Dialog.PasswordInputDialog, UI.Dialog.PasswordInputDialogViewModel>("D0161");

			//画面に対応するヘルプファイルの登録
			RegisterHelpFile("G0401", @"help_d01_apphome.html");
			// No ID repeats in this help block, so every call here takes the Add branch of
			// RegisterHelpFile. One file name may still back several IDs.
			RegisterHelpFile("G2101", @"help_d53_product_category.html");
			RegisterHelpFile("G210201", @"help_d03_qrread.html");
			// G210202 reuses the G210201 help file, so both QR reader IDs map to the same file.
			RegisterHelpFile("G210202", @"help_d03_qrread.html");
			RegisterHelpFile("G2104", @"help_d04_qrinfo_mem.html");
			RegisterHelpFile("G2103", @"help_d05_qrhistory.html");
			RegisterHelpFile("G3501", @"help_d06_dochistory.html");
			RegisterHelpFile("G3101", @"help_d07_mech_index.html");
			RegisterHelpFile("G0501", @"help_d08_setup.html");
			RegisterHelpFile("G3201", @"help_d51_alarm_category.html");
			RegisterHelpFile("G3202", @"help_d09_alarm_index.html");
			RegisterHelpFile("G3203", @"help_d10_alarm_detailindex.html");
			RegisterHelpFile("G3204", @"help_d11_alarm_detail.html");
			RegisterHelpFile("G3301", @"help_d12_param_category.html");
			RegisterHelpFile("G3302", @"help_d50_param_category_detail.html");
			RegisterHelpFile("G3303", @"help_d13_param_index.html");
			RegisterHelpFile("G3401", @"help_d14_status_index.html");
			RegisterHelpFile("G3402", @"help_d15_status_detailindex.html");
			RegisterHelpFile("G3403", @"help_d16_status_detail.html");
			RegisterHelpFile("G4101", @"help_d17_monitor.html");
			RegisterHelpFile("G4102", @"help_d18_parameter_setting.html");
			RegisterHelpFile("G4103", @"help_d52_parameter_star.html");
			RegisterHelpFile("G4301", @"help_d19_verify.html");
			RegisterHelpFile("G4001", @"help_d56_setup_wizard_html_select.html");
			RegisterHelpFile("G4000", @"help_d55_setup_wizard.html");
			RegisterHelpFile("G4401", @"help_d20_operation_history.html");
			// G4602, the filter result content, maps to the same monitor help file as G4101.
			RegisterHelpFile("G4602", @"help_d17_monitor.html");
			RegisterHelpFile("G540101", @"help_d24_backup_param_detail_smart.html");
			RegisterHelpFile("G3304", @"help_d26_param_detail_a.html");
			RegisterHelpFile("G3305", @"help_d27_param_detail_aa.html");
			RegisterHelpFile("G3306", @"help_d28_param_detail_b.html");
			RegisterHelpFile("G3602", @"help_d30_search_result.html");
			RegisterHelpFile("G5101", @"help_d32_ystick.html");
			RegisterHelpFile("G5201", @"help_d33_parameter_manager_local.html");
			RegisterHelpFile("G5301", @"help_d34_parameter_manager_cloud.html");
			RegisterHelpFile("G5102", @"help_d35_parameter_select.html");
			RegisterHelpFile("G4901", @"help_d36_param_alarm_a.html");
			RegisterHelpFile("G4902", @"help_d37_param_alarm_a2.html");
			RegisterHelpFile("G3102", @"help_d40_document.html");
			RegisterHelpFile("G5204", @"help_d41_verify_result.html");
			RegisterHelpFile("G540102", @"help_d47_backup_param_detail_cloud.html");
			// G0601 is also the one ID listed in NoneDisposeFragmentIdList and the one ID allowed
			// to rotate.
			RegisterHelpFile("G0601", @"help_d48_ixbeza_drive_cloud.html");
			RegisterHelpFile("G450101", @"help_d22_tools.html");
			RegisterHelpFile("G450102", @"help_d22_tools.html");
			RegisterHelpFile("G4502", @"help_d22_tools.html");
			RegisterHelpFile("G4503", @"help_d57_autotuning_difference.html");
			RegisterHelpFile("G4801", @"help_d42_trace.html");
			// G0701 is the final help entry. IDs registered above without a help line, such as
			// G0201, G0502 and G4701, stay out of mHelpMap.
			RegisterHelpFile("G0701", @"help_d45_firmware_write.html");
		}


		/// <summary>
		/// Runs the base start logic first, then hands over the help and rotation tables.
		/// </summary>
		protected override void OnStart() {
			base.OnStart();
			// MainPageViewModelにヘルプ対応テーブルと画面回転許可リストを渡す.
			if (GetMainPageViewModel() is MainPageViewModel viewModel) {
				// If GetMainPageViewModel returns null or another type, the pattern match fails
				// and neither table is assigned. When it succeeds, the existing dictionary and
				// list objects are handed over, not newly built ones.
				viewModel.HelpMap = mHelpMap;
				viewModel.ScreenRotateList = mScreenRotateList;
			}
		}

		/// <summary>
		/// Adds or replaces the help file for an ID, with the same result as assigning through the
		/// indexer. For example, registering G0401 with a.html and then b.html leaves b.html. A
		/// null id throws from the dictionary.
		/// </summary>
		private void RegisterHelpFile(string id, string html) {
            // ヘルプ管理対象登録時に既にキーが登録済みの場合は値のみを置き換える
            if (mHelpMap.ContainsKey(id))
            {
                mHelpMap[id] = html;
            }
            else
            {
                mHelpMap.Add(id, html);
            }
		}

		private void RegisterScreenRotateID(string id) {
			// Contains is a linear scan of the list, so registering G0601 twice still leaves a
			// single entry.
			if (!mScreenRotateList.Contains(id)) {
				mScreenRotateList.Add(id);
			}
		}
	}
}
