/*
 * Backs the settings screen: it builds the list of setting rows, adds debug-only rows when the
 * debug-mode preference is on, and routes each tapped row by its SettingId to a dialog, a
 * navigation target, a preference toggle or an import. Initialize must run before Loaded, because
 * it records whether the screen was opened to import a file handed over by another app; Loaded
 * then calls OtherAppExec, which picks the troubleshooting, setup or firmware import. The
 * isImportOtherAppExec flag is shared by those three import methods. While it is set, each one
 * skips its own file picker or download, and each resets it after taking the handed-over file. The
 * imports set and clear the running-import or running-firmware flags on ApplicationInformation,
 * and several of their exits delete the common temp directory.
 */
using Prism.Commands;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.DependencyServices;
using DriveWizard.Application;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.Component.Xml;
using DriveWizard.Component.Xml.Data;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using static DriveWizard.Application.ApplicationEnum;
using Strings = DriveWizard.Application.ResourceDefine.Strings;

namespace DriveWizard.UI.Fragment.Settings
{
    /// <summary>
    /// The rows, tap command, header and context menu are all created in the constructor; the debug
    /// rows are appended later by Initialize.
    /// </summary>
    public class SettingsViewModel : FragmentViewModelBase
    {
        /// <summary>
        /// Class name used as the tag for every log line written from this view model.
        /// </summary>
        private static readonly string logTag = typeof(SettingsViewModel).Name;

        /// <summary>
        /// Resolved once in the constructor from the Xamarin.Forms DependencyService and used for
        /// the debug-mode key, the feature switches and the database version.
        /// </summary>
        private IPreference preference;

        /// <summary>
        /// True when Initialize received an "Import" key. The import methods read it to skip their
        /// own picker or download, and set it back to false once they have taken the handed-over
        /// file.
        /// </summary>
        private bool isImportOtherAppExec;

        /// <summary>
        /// Rows bound to the screen. Because the collection is observable, rows appended by
        /// Initialize after construction still show up. Dispose sets it to null.
        /// </summary>
        public ObservableCollection<SettingLineData> SettingsList { get; set; }

        public DelegateCommand<object> ItemTappedCommand { get; set; }

        public SettingsViewModel()
        {
            this.preference = DependencyService.Get<IPreference>();

            // Fixed rows in display order. The SettingId, not the position, decides what a tap
            // does in ShowSettingDialog, so ids need not follow the order; for example, 16 sits
            // between 2 and 3. The admin-mode row starts with its switch showing the stored
            // admin-mode setting.
            SettingsList = new ObservableCollection<SettingLineData>
            {
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.settings_policy),
                    SettingId = 1
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.settings_version),
                    SettingId = 2
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.setting_license),
                    SettingId = 16
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.settings_latest_produc),
                    SettingId = 3
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.settings_tutorial),
                    SettingId = 4
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.setting_import_troubleshoot),
                    SettingId = 14
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.setting_import_setup),
                    SettingId = 20
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.firmware_write_check_title),
                    SettingId = 21
                },
                new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.setting_admin_mode),
                    IsVisibleSwitch = true,
                    IsSelectedSwitch = PreferenceUtil.GetAdminModeSetting(),
                    SettingId = 23
                }
            };

            // The command parameter is expected to be the list's ItemTappedEventArgs. The item is
            // cast with as, so an item that is not a SettingLineData reaches ShowSettingDialog as
            // null, and that method then does nothing.
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                var item = (p as ItemTappedEventArgs).Item as SettingLineData;
                ShowSettingDialog(item);
            });

            // Action bar with a back icon, the localized settings title, and an overflow button
            // that opens the context menu defined below.
            HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_menu_back.png",
                Title = ResourceUtil.GetString(Strings.setting_title),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () =>
                {
                    ShowContextMenu();
                }
            };

            // Context menu with one entry, id M0004, which opens help.
            this.ContextMenuStyle = new ContextMenuStyle
            {
                new ContextMenuItem{
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () =>
                    {
                        ShowHelp();
                    }
                }
            };
        }

        #region OverrideMethod
        /// <summary>
        /// Only the presence of the "Import" key matters; its value is never read. When the
        /// debug-mode preference is on, the debug rows are appended after the fixed rows, so each
        /// call adds another set of them.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            if (param.ContainsKey("Import"))
            {
                this.isImportOtherAppExec = true;
            }
            else
            {
                this.isImportOtherAppExec = false;
            }

            if (this.preference.GetDebugModeKey())
            {
                // Switch rows 5 and 6 start from their stored states, and a tap in
                // ShowSettingDialog writes the flipped state back to the same store.
                SettingsList.Add(new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.settings_communication_enter_function),
                    IsVisibleSwitch = true,
                    IsSelectedSwitch = this.preference.GetCommunityEnterFunctionState(),
                    SettingId = 5
                });

                SettingsList.Add(new SettingLineData
                {
                    Text = ResourceUtil.GetString(Strings.parameter_setting_enter_function),
                    IsVisibleSwitch = true,
                    IsSelectedSwitch = PreferenceUtil.GetParameterSettingEnterFunctionState(),
                    SettingId = 6
                });

                // Rows 7, 8 and 18 mirror DebugUtil settings in the same way: their switches start
                // from the stored value and a tap stores the flipped one.
                SettingsList.Add(new SettingLineData
                {
                    Text = "StubDevice",
                    IsVisibleSwitch = true,
                    IsSelectedSwitch = DebugUtil.GetStubSetting(),
                    SettingId = 7
                });

                SettingsList.Add(new SettingLineData
                {
                    Text = "TestURL",
                    IsVisibleSwitch = true,
                    IsSelectedSwitch = DebugUtil.GetTestUrlMode(),
                    SettingId = 8
                });

                // Row 22 has no switch; tapping it opens an action sheet for the fixed id split
                // value kept in ApplicationInformation.
                SettingsList.Add(new SettingLineData
                {
                    Text = "Read fixed id number of divisions",
                    SettingId = 22
                });

                SettingsList.Add(new SettingLineData
                {
                    Text = "Check the InverterID",
                    IsVisibleSwitch = true,
                    IsSelectedSwitch = DebugUtil.GetCheckInverterId(),
                    SettingId = 18
                });

                // Row 19 wipes the database, preferences and app directory after a confirmation.
                SettingsList.Add(new SettingLineData
                {
                    Text = "InitAppData",
                    SettingId = 19
                });

                // Rows 10 to 12 have hidden switches and act only on tap: 10 sends the database
                // file, 11 sends the debug log, and 12 deletes it.
                SettingsList.Add(new SettingLineData
                {
                    Text = "Storage Copy",
                    IsVisibleSwitch = false,
                    SettingId = 10
                });

                SettingsList.Add(new SettingLineData
                {
                    Text = "Log Copy",
                    IsVisibleSwitch = false,
                    SettingId = 11
                });

                SettingsList.Add(new SettingLineData
                {
                    Text = "Log Delete",
                    IsVisibleSwitch = false,
                    SettingId = 12
                });
            }
        }

        /// <summary>
        /// Acts only when Initialize recorded an import request. Because this is async void, the
        /// caller cannot await it, and exceptions from OtherAppExec are not returned to the caller.
        /// </summary>
        public async void Loaded()
        {
            if (this.isImportOtherAppExec)
            {
                await OtherAppExec();
            }
        }

        /// <summary>
        /// On explicit disposal, empties and drops the row list and tap command, then always calls
        /// the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clear runs before the null assignment, so anything observing the collection
                // receives a reset notification first.
                SettingsList.Clear();
                SettingsList = null;
                ItemTappedCommand = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region CustomerMethod
        /// <summary>
        /// Dispatches a tapped row by SettingId. Rows 1, 2 and 16 open dialogs, 3 and 4 navigate,
        /// switch rows flip IsSelectedSwitch and then store the new value, and 14, 20 and 21 start
        /// the imports. A null item gives a null id, and nothing happens; an id with no case is
        /// ignored. As async void, it returns to the caller at its first await and finishes later.
        /// </summary>
        public async void ShowSettingDialog(SettingLineData item)
        {
            var id = item?.SettingId;
            if (id.HasValue)
            {
                switch (id.GetValueOrDefault())
                {
                    case 1:
                        ShowDialog("D0502");
                        return;
                    case 2:
                        ShowDialog("D0120");
                        return;
                    case 3:
                        GoNext("G0502");
                        return;
                    case 4:
                        GoNext("G0201");
                        return;
                    case 16:
                        ShowDialog("D0136");
                        return;
                    case 10:
                        // Shares the database file, whose path is built from the database
                        // directory and file name, through the app's send-file helper.
                        AppCollaborationUtil.SendFile(Path.Combine(FileControlUtil.GetDatabasePath(), FileControlUtil.GetDatabaseName()));
                        return;
                    case 13:
                        // Dummy troubleshooting data is created only when the product list is
                        // empty; if any inverter is already registered, an information dialog is
                        // shown instead.
                        if (DbInverterList.GetProductList().InverterList.Count > 0)
                        {
                            string title = ResourceUtil.GetString(Strings.dialog_title_infomation);
                            string btnString = ResourceUtil.GetString(Strings.dialog_button_ok);
                            // データが登録されているので処理を行わない
                            await ShowInformationDialogAsync(title, "Data is registered", btnString);
                            return;
                        }

                        // This progress dialog has no cancel button. It stays open while the dummy
                        // data is built and is closed by CloseDialog after whichever toast is
                        // shown.
                        ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title));
                        if (await CreateDummyTrobuleShoot())
                        {
                            ToastUtil.ShowToast(Strings.dialog_information_success_troubleshoot);
                        }
                        else
                        {
                            ToastUtil.ShowToast(Strings.dialog_error_get_troubleshoot);
                        }
                        CloseDialog();
                        return;
                    case 17:
                        // 現在工事中
                        await ShowInformationDialogAsync("テストヘルプ", "工事中!", "OK");
                        return;
                    case 5:
                        // The row is flipped first and then the flipped value is persisted, so the
                        // store matches what the switch now shows.
                        item.IsSelectedSwitch = !item.IsSelectedSwitch;
                        preference.SetCommunityEnterFunctionState(item.IsSelectedSwitch);
                        return;
                    case 6:
                        item.IsSelectedSwitch = !item.IsSelectedSwitch;
                        preference.SetParameterSettingEnterFunctionState(item.IsSelectedSwitch);
                        return;
                    case 7:
                        item.IsSelectedSwitch = !item.IsSelectedSwitch;
                        DebugUtil.SetStubSetting(item.IsSelectedSwitch);
                        return;
                    case 8:
                        // WebControlDefine.ChangeTestMode is called only after SetTestUrlMode has
                        // stored the new value.
                        item.IsSelectedSwitch = !item.IsSelectedSwitch;
                        DebugUtil.SetTestUrlMode(item.IsSelectedSwitch);
                        WebControlDefine.ChangeTestMode();
                        return;
                    case 18:
                        item.IsSelectedSwitch = !item.IsSelectedSwitch;
                        DebugUtil.SetCheckInverterId(item.IsSelectedSwitch);
                        return;
                    case 19:
                        // Cancelling the confirmation returns before any store is touched.
                        if (!await ShowConfirmDialogAsync(Strings.dialog_confirm_init_app_data))
                        {
                            return;
                        }
                        // The order runs database, preferences, in-memory inverter list, then
                        // files, and the app then goes back to its home screen. The cleared
                        // preferences get the rebuilt database's version back.
                        DbApi.InitDb();
                        PreferenceUtil.InitPreference();
                        preference.PutDatabaseVersion(DbApi.NOW_DB_VERSION);
                        ApplicationInformation.GetInstance().UpdateInverterList(false);
                        FileControlUtil.DeleteAppDir();
                        await ShowInformationDialogAsync(Strings.dialog_information_init_app_data);
                        GoBackAppHome();
                        return;
                    case 11:
                        IFileControl fileControl = DependencyService.Get<IFileControl>();
                        // The log is looked up by the fixed name drivewizard.log in the debug log
                        // directory; if the file is missing, a toast is shown instead of sending
                        // it.
                        string filepath = Path.Combine(FileControlUtil.GetDebugLogPath(), "drivewizard.log");
                        if (FileControlUtil.FileExists(filepath))
                        {
                            AppCollaborationUtil.SendFile(filepath);
                        }
                        else
                        {
                            ToastUtil.ShowMessageToast("Log file does not exist");
                        }
                        return;
                    case 12:
                        // Deletion asks first. After confirmation, the closing dialog says the log
                        // was deleted even when no file existed, because the existence check
                        // guards only DeleteFile.
                        if (!await ShowConfirmDialogAsync("Confirm", "Log file will be deleted. OK?", "OK", "Cancel"))
                        {
                            return;
                        }
                        IFileControl fileControl2 = DependencyService.Get<IFileControl>();
                        string filepath2 = Path.Combine(FileControlUtil.GetDebugLogPath(), "drivewizard.log");
                        if (FileControlUtil.FileExists(filepath2))
                        {
                            FileControlUtil.DeleteFile(filepath2);
                        }
                        await ShowInformationDialogAsync("Infomation", "Log file deleted", "OK");
                        return;
                    case 14:
                        // Rows 14, 20 and 21 start the same imports that OtherAppExec uses; when
                        // isImportOtherAppExec is false, each one opens its own download or
                        // picker.
                        await ImportTrobuleShoot();
                        return;
                    case 20:
                        await ImportSetupFile();
                        return;
                    case 21:
                        await TransFlashWrite();
                        return;
                    case 22:
                        // The sheet title shows the current value, or "Disabled" when it is -1.
                        // For example, a stored 5 sets id to 5, and the sheet is titled "Current
                        // division number is:5".
                        var fixedIdSplit = "Disabled";
                        if (ApplicationInformation.GetInstance().GetFixedIdSplit() != -1)
                        {
                            id = ApplicationInformation.GetInstance().GetFixedIdSplit();
                            fixedIdSplit = id.ToString();
                        }
                        // Choices are "Disabled" and 1 to 20. A blank result or "Cancel" is
                        // treated as no choice and changes nothing.
                        var items = new string[] { "Disabled", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19", "20" };
                        string input_fixedIdSplit = await ShowSelectActionSheetAsync("Current division number is:" + fixedIdSplit, "Cancel", items);
                        if (string.IsNullOrWhiteSpace(input_fixedIdSplit) ||
                            "Cancel".Equals(input_fixedIdSplit))
                        {
                            return;
                        }
                        // Choosing "Disabled" makes int.Parse throw a FormatException; the empty
                        // catch swallows it, so -1 is stored. Choosing "7" stores 7.
                        var fixedIdSplit_new = -1;
                        try
                        {
                            fixedIdSplit_new = int.Parse(input_fixedIdSplit);
                        }
                        catch (Exception) { }
                        ApplicationInformation.GetInstance().SetFixedIdSplit(fixedIdSplit_new);
                        return;
                    case 23:
                        // Turning admin mode off needs only a confirmation. Turning it on needs
                        // the text from dialog D0161 to equal the password from DbAdminModeInfo.
                        // The switch is flipped and stored only after that check passes.
                        if (item.IsSelectedSwitch)
                        {
                            if (!await ShowConfirmDialogAsync(Strings.dialog_confirm_admin_mode_off))
                            {
                                return;
                            }
                            item.IsSelectedSwitch = !item.IsSelectedSwitch;
                            PreferenceUtil.PutAdminModeSetting(item.IsSelectedSwitch);
                            ToastUtil.ShowToast(Strings.toast_admin_mode_off);
                        }
                        else
                        {
                            // 管理者モードを有効にするには、パスワード入力
                            string title = ResourceUtil.GetString(Strings.dialog_title_admin_password);
                            // Read before the dialog opens. The comparison below is an exact,
                            // case-sensitive string Equals.
                            string correctPassword = DbAdminModeInfo.GetAdminModePassword();
                            var param = new Dictionary<string, object>();
                            param.Add("Title", title);
                            // A result that is null or not a string becomes null through the as
                            // cast and returns with no change.
                            var result = await ShowDialogAsync("D0161", param) as string;
                            if (result == null)
                            {
                                return;
                            }
                            //入力したパスワードをチェックする。
                            if (result.Equals(correctPassword))
                            {
                                item.IsSelectedSwitch = !item.IsSelectedSwitch;
                                PreferenceUtil.PutAdminModeSetting(item.IsSelectedSwitch);
                                ToastUtil.ShowToast(Strings.toast_admin_mode_on);
                            }
                            else
                            {
                                ToastUtil.ShowToast(Strings.toast_error_input_password_mismatch);
                            }
                        }
                        return;

                }
            }
        }

        /// <summary>
        /// Chooses the import for a file handed over by another app. The three kinds are checked in
        /// the order dwdoc, dwsw, dwfw, and only the first kind found is imported. Storage
        /// permission is requested only when an intent of some kind is still waiting.
        /// </summary>
        private async Task OtherAppExec()
        {
            // Each kind counts when either its temp file already exists or an intent of that kind
            // is waiting.
            bool isDwdoc = FileControlUtil.IsDocTmpFile() || FileControlUtil.IsWatingDwdocIntent();
            bool isDwsw = FileControlUtil.IsSetupTmpFile() || FileControlUtil.IsWatingDwswIntent();
            bool isDwfw = FileControlUtil.IsDwfwTmpFile() || FileControlUtil.IsWatingDwfwIntent();

            if (FileControlUtil.IsWatingDwdocIntent() || FileControlUtil.IsWatingDwswIntent() || FileControlUtil.IsWatingDwfwIntent())
            {
                var permissionResult = await DependencyService.Get<IPermission>().AcquireReadExternalStoragePermission();
                // Any permission result other than 3 abandons the import: the running-import flag
                // is cleared and the waiting intents are deleted. The toast naming the storage
                // function appears only when the result is neither 3 nor 2.
                if (permissionResult != 3)
                {
                    if (permissionResult != 2)
                    {
                        string function = ResourceUtil.GetString(Strings.toast_permission_function_storage);
                        ToastUtil.ShowMessageToast(string.Format(ResourceUtil.GetString(Strings.toast_permission_no_shown_dialog), function));
                    }
                    ApplicationInformation.GetInstance().SetRunningImportData(false);
                    FileControlUtil.DeleteWatingIntent();
                    return;
                }
                // The waiting intent is turned into a temp file here, after permission is granted,
                // so the checks already stored in isDwdoc, isDwsw and isDwfw still apply.
                FileControlUtil.WatingIntentProcess();
            }

            // If none of the three flags is set, nothing is imported.
            if (isDwdoc)
            {
                await ImportTrobuleShoot();
            }
            else if (isDwsw)
            {
                await ImportSetupFile();
            }
            else if (isDwfw)
            {
                await TransFlashWrite();
            }
        }

        /// <summary>
        /// Builds troubleshooting data from bundled dummy resources on a worker thread and returns
        /// whether this finished without an exception. The model list session is registered and
        /// finished first. A single document session then covers every inverter in the product
        /// list: alarm, state, monitor and parameter XML for each one, plus copying its images.
        /// That session is finished once, with the master key of the last inverter processed.
        /// </summary>
        private async Task<bool> CreateDummyTrobuleShoot()
        {
            // Only the catch block sets ret to false. Awaiting Task.Run makes the worker's write
            // visible before the return.
            bool ret = true;
            bool isCancel = false;

            await Task.Run(() =>
            {
                DbCloud2LocalModelList dbCloud2LocalModelList = null;
                BaseDbCloud2LocalDocument dbCloud2LocalDocument = null;

                string masterkey = string.Empty;

                try
                {
                    dbCloud2LocalModelList = new DbCloud2LocalModelList();
                    dbCloud2LocalModelList.Start();
                    IResource resource = DependencyService.Get<IResource>();

                    ModelListXmlData modeldata = XmlParser.ModelListParse(resource.LoadDummyModelList());
                    XmlParser.ModelListRegister(ref dbCloud2LocalModelList, modeldata);

                    // isCancel is checked between steps; when it is true, the open session is
                    // cancelled and the worker returns with ret still true.
                    if (isCancel)
                    {
                        dbCloud2LocalModelList?.Cancel();
                        return;
                    }
                    dbCloud2LocalModelList.Finish();
                    dbCloud2LocalModelList = null;

                    dbCloud2LocalDocument = new BaseDbCloud2LocalDocument();
                    dbCloud2LocalDocument.Start();

                    List<string> langs = new List<string>();
                    langs.Add("eng");
                    langs.Add("jpn");
                    // Dummy resources are loaded by title and language. Any language setting other
                    // than "eng" or "jpn" is replaced by "eng", so a setting of "fra" loads the
                    // "eng" files.
                    string userlang = LocaleUtil.GetLanguageSetting();
                    if (!langs.Contains(userlang))
                    {
                        userlang = "eng";
                    }

                    foreach (var item in DbInverterList.GetProductList().InverterList)
                    {
                        LogUtil.d(logTag, "CreateDummyTrobuleShoot() DummyDL:" + item.Title);
                        int srgkey = item.SrgKey;
                        masterkey = item.InverterId;
                        string title = item.Title;
                        // The shared session is set to this inverter's SrgKey before its XML is
                        // registered; masterkey tracks the inverter id for Cancel and Finish.
                        dbCloud2LocalDocument.SetMasterInverterManagerSrgKey(srgkey);

                        if (isCancel)
                        {
                            if (dbCloud2LocalDocument != null)
                            {
                                dbCloud2LocalDocument.Cancel(masterkey);
                            }
                            return;
                        }

                        AlarmXmlData alarmdata = XmlParser.AlarmParse(resource.LoadDummyAlarm(title, userlang));
                        XmlParser.AlarmRegister(ref dbCloud2LocalDocument, alarmdata);

                        if (isCancel)
                        {
                            if (dbCloud2LocalDocument != null)
                            {
                                dbCloud2LocalDocument.Cancel(masterkey);
                            }
                            return;
                        }

                        StateXmlData statedata = XmlParser.StateParse(resource.LoadDummyState(title, userlang));
                        XmlParser.StateRegister(ref dbCloud2LocalDocument, statedata);

                        if (isCancel)
                        {
                            if (dbCloud2LocalDocument != null)
                            {
                                dbCloud2LocalDocument.Cancel(masterkey);
                            }
                            return;
                        }

                        MonitorXmlData monitordata = XmlParser.MonitorParse(resource.LoadDummyMonitor(title, userlang));
                        XmlParser.MonitorRegister(ref dbCloud2LocalDocument, monitordata);

                        if (isCancel)
                        {
                            if (dbCloud2LocalDocument != null)
                            {
                                dbCloud2LocalDocument.Cancel(masterkey);
                            }
                            return;
                        }

                        ParamXmlData paramdata = XmlParser.ParamParse(resource.LoadDummyParam(title, userlang));
                        XmlParser.ParamRegister(ref dbCloud2LocalDocument, paramdata);

                        if (isCancel)
                        {
                            if (dbCloud2LocalDocument != null)
                            {
                                dbCloud2LocalDocument.Cancel(masterkey);
                            }
                            return;
                        }

                        // Images are listed from the bundled dummy folder named by the inverter's
                        // title and copied into a folder named by the inverter id under the
                        // troubleshoot image path. Each copy is named by the last '/'-separated
                        // segment of its source; for example, .../img/a.png is copied as a.png.
                        string[] imgs = FileControlUtil.GetFiles(Path.Combine(@"dummyxml", "Y001", "troubleshootings", title, "img"));
                        string imgpath = Path.Combine(FileControlUtil.GetTroubleshootImgPath(), masterkey);
                        foreach (var uri in imgs)
                        {
                            var split = uri.Split('/');
                            var path = split[split.Length - 1];

                            FileControlUtil.Copy(uri, imgpath, path);
                        }
                    }

                    dbCloud2LocalDocument.Finish(masterkey);
                    dbCloud2LocalDocument = null;

                    // After success, the first-login flag is set and the inverter list is
                    // refreshed; ImportTrobuleShoot takes the same two steps after its model list
                    // import.
                    DependencyService.Get<IPreference>().PutFirstLogin(true);

                    ApplicationInformation.GetInstance().UpdateInverterList(false, false);
                }
                catch (Exception e)
                {
                    // Each session is set to null right after Finish, so on an exception only a
                    // session still in progress is cancelled.
                    LogUtil.e(logTag, "CreateLocalTrobuleShoot() Exception:", e);
                    dbCloud2LocalModelList?.Cancel();
                    if (dbCloud2LocalDocument != null)
                    {
                        dbCloud2LocalDocument.Cancel(masterkey);
                    }
                    ret = false;
                }
            });

            return ret;
        }

        /// <summary>
        /// Imports a troubleshooting package in this order: a dwdoc download unless the file came
        /// from another app, a confirmation, a model list import, then the troubleshooting data.
        /// The running-import flag is set on entry and cleared on every return. The model list
        /// import may run twice: once plain, and again with true after the user accepts the further
        /// confirmations.
        /// </summary>
        private async Task ImportTrobuleShoot()
        {
            ApplicationInformation.GetInstance().SetRunningImportData(true);

            LocalTroubleshoot lt = new LocalTroubleshoot();
            if (!this.isImportOtherAppExec)
            {
                if (!await lt.DownloadDwdoc())
                {
                    ApplicationInformation.GetInstance().SetRunningImportData(false);
                    return;
                }
            }
            this.isImportOtherAppExec = false;

            string title = ResourceUtil.GetString(Strings.option_menu_import);
            string message = ResourceUtil.GetString(Strings.dialog_import_troubleshoot_message);
            string OkBtn = ResourceUtil.GetString(Strings.dialog_button_ok);
            string CancelBtn = ResourceUtil.GetString(Strings.dialog_button_cancel);
            if (!await ShowConfirmDialogAsync(title, message, OkBtn, CancelBtn))
            {
                // Declining deletes the common temp directory before clearing the running-import
                // flag.
                FileControlUtil.DeleteDirectory(FileControlUtil.GetCommonTmpDir());
                ApplicationInformation.GetInstance().SetRunningImportData(false);
                return;
            }

            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_troubleshoot_reading));

            // Results 0 and 31 count as accepted at once and refresh the inverter list. Results 2
            // and 3 ask the user first. Any other value shows an error toast and goes straight to
            // cleanup. For example, 2 closes the progress dialog, and the answer to its
            // confirmation becomes isImportTroubleshoot.
            var modellistResult = await lt.ImportModelList();

            bool isImportTroubleshoot = false;
            if (modellistResult == 0 || modellistResult == 31)
            {
                DependencyService.Get<IPreference>().PutFirstLogin(true);
                ApplicationInformation.GetInstance().UpdateInverterList(false, false);
                isImportTroubleshoot = true;
            }
            if (modellistResult == 0 ||
                modellistResult == 2 || modellistResult == 3 ||
                modellistResult == 31)
            {
                if (modellistResult == 2 || modellistResult == 3)
                {
                    CloseDialog();
                    if (modellistResult == 2)
                    {
                        title = ResourceUtil.GetString(Strings.dialog_confirm);
                        message = ResourceUtil.GetString(Strings.dialog_confirm_same_version_import);
                        OkBtn = ResourceUtil.GetString(Strings.option_menu_import);
                        CancelBtn = ResourceUtil.GetString(Strings.dialog_button_cancel);
                        isImportTroubleshoot = await ShowConfirmDialogAsync(title, message, OkBtn, CancelBtn);
                    }
                    if (modellistResult == 3)
                    {
                        title = ResourceUtil.GetString(Strings.dialog_confirm);
                        message = ResourceUtil.GetString(Strings.dialog_confirm_pre_version_import);
                        OkBtn = ResourceUtil.GetString(Strings.option_menu_import);
                        CancelBtn = ResourceUtil.GetString(Strings.dialog_button_cancel);
                        isImportTroubleshoot = await ShowConfirmDialogAsync(title, message, OkBtn, CancelBtn);
                    }
                }

                bool changelang = false;
                if (isImportTroubleshoot)
                {
                    // changelang becomes true at the first inverter for which
                    // isAnotherLangProductInfo returns false, and that stops the loop; if every
                    // inverter returns true, it stays false.
                    foreach (var item in ApplicationInformation.GetInstance().GetInverterList().InverterList)
                    {
                        changelang = !DbApi.isAnotherLangProductInfo(item.SrgKey);
                        if (changelang)
                        {
                            break;
                        }
                    }
                }

                // The answer replaces isImportTroubleshoot, so declining here cancels an import
                // that was already accepted.
                if (changelang)
                {
                    CloseDialog();
                    title = ResourceUtil.GetString(Strings.dialog_change_troubleshoot_locale_title);
                    message = ResourceUtil.GetString(Strings.dialog_change_modellist_locale_message_import);
                    OkBtn = ResourceUtil.GetString(Strings.option_menu_import);
                    CancelBtn = ResourceUtil.GetString(Strings.dialog_button_cancel);
                    isImportTroubleshoot = await ShowConfirmDialogAsync(title, message, OkBtn, CancelBtn);
                }

                if (isImportTroubleshoot)
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_troubleshoot_reading));
                    // The second call passes true. Only a result of 0 keeps the import going; any
                    // other value shows an error toast and stops it.
                    modellistResult = await lt.ImportModelList(true);
                    if (modellistResult != 0)
                    {
                        ToastUtil.ShowToast(Strings.dialog_error_get_troubleshoot);
                        isImportTroubleshoot = false;
                    }
                }
            }
            else
            {
                ToastUtil.ShowToast(Strings.dialog_error_get_troubleshoot);
            }

            if (isImportTroubleshoot)
            {
                // The inverter list is refreshed after ImportTroubleshoot whether or not it
                // succeeded, and the toast then reports the result.
                bool result = await lt.ImportTroubleshoot();
                ApplicationInformation.GetInstance().UpdateInverterList(false, false);

                if (result)
                {
                    ToastUtil.ShowToast(Strings.dialog_information_success_troubleshoot);
                }
                else
                {
                    ToastUtil.ShowToast(Strings.dialog_error_get_troubleshoot);
                }
            }
            // Temp cleanup runs on a worker thread for every path that gets this far, including a
            // rejected model list or a declined confirmation.
            await Task.Run(() =>
            {
                FileControlUtil.DeleteDirectory(FileControlUtil.GetCommonTmpDir());
            });

            CloseDialog();

            ApplicationInformation.GetInstance().SetRunningImportData(false);
        }

        /// <summary>
        /// Imports a setup (.dwsw) file. If the first-login preference is false, a login dialog is
        /// shown and the attempt ends after deleting the temp directory. A picked file is copied
        /// into the temp area, and the picked file and the rest of its folder are deleted; a
        /// handed-over file is read from the setup temp file. After a confirmation,
        /// ExecuteSetupImport runs on the combined path, and the common temp directory is deleted
        /// at the end.
        /// </summary>
        private async Task ImportSetupFile()
        {
            IFileControl fileControl = DependencyService.Get<IFileControl>();

            string tmpPath = FileControlUtil.GetCommonTmpDir();

            string fileName = string.Empty;

            if (!DependencyService.Get<IPreference>().GetFirstLogin())
            {
                await ShowLoginDialogAsync(null);
                FileControlUtil.DeleteDirectory(tmpPath);
                this.isImportOtherAppExec = false;
                return;
            }

            if (!this.isImportOtherAppExec)
            {
                FileControlUtil.DeleteDirectory(tmpPath);
                string fullPath = await AppCollaborationUtil.ShowDocumentPickerDwsw();
                fileName = Path.GetFileName(fullPath);
                // An empty picker result returns at once, before any confirmation.
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    // Only a name ending in .dwsw is copied; for any other name, tmpPath stays the
                    // common temp directory that was just deleted.
                    if (fullPath.EndsWith(".dwsw"))
                    {
                        tmpPath = FileControlUtil.CopyInboxToTmp(fullPath);
                    }

                    // InboxFileを実行後、必ず削除する処理を入力。
                    FileControlUtil.DeleteFile(fullPath);
                    char[] delimiterChars = { '/' };
                    string[] strArray = fullPath.Split(delimiterChars);
                    // Removing the file name from the end of the full path leaves its folder with
                    // a trailing separator; for example, /x/y/a.dwsw gives /x/y/, and
                    // DeleteFileAll is called on that folder.
                    FileControlUtil.DeleteFileAll(fullPath.Remove(fullPath.Length - fileName.Length, fileName.Length));

                }
                else
                {
                    return;
                }
            }
            else
            {
                // For a handed-over file, the directory and name come from the setup temp file
                // path, so the import reads the file where it already is.
                string importFilePath = FileControlUtil.GetSetupTmpFile();
                tmpPath = Path.GetDirectoryName(importFilePath);
                fileName = Path.GetFileName(importFilePath);
            }
            this.isImportOtherAppExec = false;

            var title = ResourceUtil.GetString(Strings.option_menu_import);
            var message = ResourceUtil.GetString(Strings.dialog_import_setupfile_message);
            var btnOk = ResourceUtil.GetString(Strings.dialog_button_ok);
            var btnCancel = ResourceUtil.GetString(Strings.dialog_button_cancel);
            if (await ShowConfirmDialogAsync(title, message, btnOk, btnCancel))
            {
                // 選択ファイルの取りこみ
                await ExecuteSetupImport(Path.Combine(tmpPath, fileName));
            }

            // Re-read because tmpPath may by now hold the copy location or the setup temp file's
            // folder, while the cleanup targets the common temp directory.
            tmpPath = FileControlUtil.GetCommonTmpDir();

            FileControlUtil.DeleteDirectory(tmpPath);
        }

        /// <summary>
        /// Checks the zip, then acts on the result: NotModel shows an error, ExistFile only
        /// refreshes the inverter list, NotDownload asks first, and Succeed imports. Any other
        /// result, such as Error or NotLogin, imports nothing and shows no toast. Only Succeed or
        /// Error from the import step produce a toast; the default Cancel shows none. The
        /// running-import flag is cleared at the end on every path.
        /// </summary>
        private async Task ExecuteSetupImport(string zipPath)
        {
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_reading));

            ApplicationInformation.GetInstance().SetRunningImportData(true);

            // CheckSetupImport runs inside the Task.Run worker, off the calling thread, because it
            // unzips and parses files.
            var checkData = await Task.Run(async () => { return CheckSetupImport(zipPath); });

            var isImport = false;
            switch (checkData.importResult)
            {
                case (int)SetupImportResult.NotModel:
                    await ShowErrorDialogAsync(Strings.dialog_error_not_use_model_info);
                    break;
                case (int)SetupImportResult.ExistFile:
                    // ExistFile refreshes the list with both arguments true but leaves isImport
                    // false, so the stored setup is not replaced.
                    ApplicationInformation.GetInstance().UpdateInverterList(true, true);
                    break;
                case (int)SetupImportResult.NotDownload:
                    CloseDialog();
                    // The progress dialog is closed before asking and reopened only if the user
                    // agrees.
                    if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm),
                        ResourceUtil.GetString(Strings.dialog_confirm_getting_setupfile),
                        ResourceUtil.GetString(Strings.dialog_button_ok),
                        ResourceUtil.GetString(Strings.dialog_button_cancel)))
                    {
                        ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_reading));
                        isImport = true;
                    }
                    break;
                case (int)SetupImportResult.Succeed:
                    isImport = true;
                    break;
                default:
                    break;
            }

            var ret = SetupImportResult.Cancel;
            if (isImport)
            {
                // Unzipping into the setup folder also runs on a worker thread; ret stays Cancel
                // when no import was chosen.
                ret = await Task.Run(async () => { return ImportSetupFile(zipPath, checkData); });
            }

            CloseDialog();

            switch (ret)
            {
                case SetupImportResult.Succeed:
                    ToastUtil.ShowToast(Strings.toast_import_setup);
                    break;
                case SetupImportResult.Error:
                    ToastUtil.ShowToast(Strings.toast_error_import_setup);
                    break;
                default:
                    break;
            }

            ApplicationInformation.GetInstance().SetRunningImportData(false);
        }

        /// <summary>
        /// Returns the parsed setup data with importResult set. The result starts as Error and
        /// stays Error when unzipping fails, inverterId, setupId or softVersion is blank, or an
        /// exception occurs. Otherwise, the first inverter with the same id decides:
        /// UpdateTroubleshoot 1 to 3 gives Succeed, -2 gives NotLogin, -1 gives NotModel, 0 gives
        /// NotDownload, and other values leave Error. No match gives NotModel, and an existing
        /// setup file turns Succeed into ExistFile.
        /// </summary>
        private SetupXmlData CheckSetupImport(string zipPath)
        {
            var result = SetupImportResult.Error;
            var setupData = new SetupXmlData();
            setupData.importResult = (int)result;
            try
            {
                string zipExtractPath = Path.Combine(FileControlUtil.GetChachesDirPath(), "common_tmp", "zip_extract");
                if (!FileControlUtil.Unzip(zipPath, zipExtractPath))
                {
                    LogUtil.e(logTag, "CheckSetupImport() Unzip Error");
                    return setupData;
                }
                setupData = XmlParser.SetupXmlParse(FileControlUtil.LoadLocalSetup(zipExtractPath));
                // The parser returns a new object, so importResult is set again to keep Error
                // until all the checks below pass.
                setupData.importResult = (int)result;
                if (string.IsNullOrWhiteSpace(setupData.inverterId))
                {
                    LogUtil.e(logTag, "CheckSetupImport() XML Error missing ptype");
                    return setupData;
                }
                if (string.IsNullOrWhiteSpace(setupData.setupId))
                {
                    LogUtil.e(logTag, "CheckSetupImport() XML Error missing setupid");
                    return setupData;
                }
                if (string.IsNullOrWhiteSpace(setupData.softVersion))
                {
                    LogUtil.e(logTag, "CheckSetupImport() XML Error missing softversionptn");
                    return setupData;
                }

                var inverterList = ApplicationInformation.GetInstance().GetInverterList().InverterList;
                bool isListMatch = false;
                foreach (var item in inverterList)
                {
                    if (item.InverterId.Equals(setupData.inverterId))
                    {
                        isListMatch = true;
                        switch (item.UpdateTroubleshoot)
                        {
                            case 1:
                            case 2:
                            case 3:
                                result = SetupImportResult.Succeed;
                                break;
                            case -2:
                                result = SetupImportResult.NotLogin;
                                break;
                            case -1:
                                result = SetupImportResult.NotModel;
                                break;
                            case 0:
                                result = SetupImportResult.NotDownload;
                                break;
                        }
                        break;
                    }
                }
                if (!isListMatch)
                {
                    result = SetupImportResult.NotModel;
                }

                if (result == SetupImportResult.Succeed)
                {
                    if (FileControlUtil.IsSetupFile())
                    {
                        result = SetupImportResult.ExistFile;
                    }
                }
                setupData.importResult = (int)result;
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "CheckSetupImport() Exception", e);
            }
            return setupData;
        }

        /// <summary>
        /// Replaces the stored setup: the setup directory is deleted, then the zip is unzipped into
        /// the "0000" folder under the inverter id's folder. Error is returned if either step
        /// fails, and the unzip is not tried when the delete fails.
        /// </summary>
        private SetupImportResult ImportSetupFile(string zipPath, SetupXmlData data)
        {
            var result = SetupImportResult.Error;

            if (FileControlUtil.DeleteSetupDir())
            {
                string setupFilePath = Path.Combine(FileControlUtil.GetSetupFilePath(), data.inverterId, "0000");
                if (FileControlUtil.Unzip(zipPath, setupFilePath))
                {
                    result = SetupImportResult.Succeed;
                }
            }

            return result;
        }

        /// <summary>
        /// Starts a firmware write from a .dwfw package and navigates to G0701 with the extracted
        /// srec path. Admin mode must be on. The package is picked, or taken from the firmware temp
        /// file when handed over. Its password is asked for through dialog D0161, and the package
        /// is unzipped with that password into the temp extract folder. Every exit after the
        /// running-firmware flag is set clears it, except the final navigation, and every exit
        /// after the password request deletes the common temp files.
        /// </summary>
        private async Task TransFlashWrite()
        {
            ApplicationInformation appInfo = ApplicationInformation.GetInstance();

            if (!PreferenceUtil.GetAdminModeSetting())
            {
                await ShowInformationDialogAsync(Strings.dialog_please_execute_admin_mode);
                return;
            }

            appInfo.SetRunningDwfwProcess(true);
            LocalTroubleshoot lt = new LocalTroubleshoot();
            string fullPath = string.Empty;
            string fileName = string.Empty;
            string dwfwPassword = string.Empty;
            string srec = string.Empty;

            string tmpPath = FileControlUtil.GetCommonTmpDir();

            if (!this.isImportOtherAppExec)
            {
                fullPath = await AppCollaborationUtil.ShowDocumentPickerDwfw();
                // A blank picker result ends quietly; a name that does not end in .dwfw shows an
                // unsupported-format error instead.
                if (string.IsNullOrWhiteSpace(fullPath))
                {
                    appInfo.SetRunningDwfwProcess(false);
                    return;
                }
                else if (!fullPath.EndsWith(".dwfw"))
                {
                    appInfo.SetRunningDwfwProcess(false);
                    await ShowErrorDialogAsync(Strings.dialog_message_data_format_not_support);
                    return;
                }

                fileName = Path.GetFileName(fullPath);
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    if (fullPath.EndsWith(".dwfw"))
                    {
                        tmpPath = FileControlUtil.CopyInboxToTmp(fullPath);
                    }

                    // InboxFileを実行後、必ず削除する処理を入力。
                    FileControlUtil.DeleteFile(fullPath);
                    char[] delimiterChars = { '/' };
                    string[] strArray = fullPath.Split(delimiterChars);
                    // As in ImportSetupFile, stripping the file name leaves the picked file's
                    // folder, and DeleteFileAll runs on it.
                    FileControlUtil.DeleteFileAll(fullPath.Remove(fullPath.Length - fileName.Length, fileName.Length));

                }
                else
                {
                    appInfo.SetRunningDwfwProcess(false);
                    return;
                }
            }
            else
            {
                // For a handed-over file, the directory and name come from the firmware temp file,
                // and the flag is cleared only on this branch.
                string importFilePath = FileControlUtil.GetDwfwTmpFile();
                tmpPath = Path.GetDirectoryName(importFilePath);
                fileName = Path.GetFileName(importFilePath);
                this.isImportOtherAppExec = false;
            }

            string zipPath = Path.Combine(tmpPath, fileName);

            var param = new Dictionary<string, object>();
            param.Add("Title", ResourceUtil.GetString(Strings.dialog_title_unzip_password));
            // A null result cancels the attempt; any other result is cast to string as the unzip
            // password.
            var resultPassword = await ShowDialogAsync("D0161", param);
            if (resultPassword == null)
            {
                FileControlUtil.DeleteCommonTmp();
                appInfo.SetRunningDwfwProcess(false);
                return;
            }
            else
            {
                dwfwPassword = (string)resultPassword;
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_decompress));

                try
                {
                    string chachesDir = FileControlUtil.GetChachesDirPath();
                    string commonTmpDir = Path.Combine(chachesDir, "common_tmp");
                    string zipSrecExtractPath = Path.Combine(commonTmpDir, "zip_extract");

                    // Unzipping runs on a worker thread, and the progress dialog is closed before
                    // the result is examined.
                    var resultUnzip = await Task.Run(() => { return FileControlUtil.UnzipWithPassword(zipPath, zipSrecExtractPath, dwfwPassword); });

                    CloseDialog();

                    // Only Correct continues. Incorrect shows a password-mismatch toast; Error or
                    // any other response shows a firmware error toast. Each of these first deletes
                    // the temp files and clears the flag.
                    switch (resultUnzip)
                    {
                        case UnzipWithPasswordResponse.Incorrect:
                            FileControlUtil.DeleteCommonTmp();
                            appInfo.SetRunningDwfwProcess(false);
                            ToastUtil.ShowToast(Strings.toast_error_input_password_mismatch);
                            return;
                        case UnzipWithPasswordResponse.Error:
                            FileControlUtil.DeleteCommonTmp();
                            appInfo.SetRunningDwfwProcess(false);
                            ToastUtil.ShowToast(Strings.toast_error_get_dwfw);
                            return;
                        default:
                            FileControlUtil.DeleteCommonTmp();
                            appInfo.SetRunningDwfwProcess(false);
                            ToastUtil.ShowToast(Strings.toast_error_get_dwfw);
                            return;
                        case UnzipWithPasswordResponse.Correct:
                            // The srec path is read from the extract folder and checked below, so
                            // a blank value ends the attempt like a failed unzip.
                            srec = FileControlUtil.LoadLocalSrec(zipSrecExtractPath);
                            break;
                    }

                }
                catch (Exception e)
                {
                    LogUtil.e(logTag, "CheckSetupImport() Exception", e);
                    FileControlUtil.DeleteCommonTmp();
                    appInfo.SetRunningDwfwProcess(false);
                    ToastUtil.ShowToast(Strings.toast_error_get_dwfw);
                    return;
                }
            }

            // A blank srec path deletes the temp files, clears the flag and shows the firmware
            // error toast.
            if (string.IsNullOrWhiteSpace(srec))
            {
                FileControlUtil.DeleteCommonTmp();
                appInfo.SetRunningDwfwProcess(false);
                ToastUtil.ShowToast(Strings.toast_error_get_dwfw);
                return;
            }

            // The srec path is passed under the key SrecPath. On this path the running-firmware
            // flag stays set and the temp files are kept.
            GoNext("G0701", new Dictionary<string, object> { { "SrecPath", srec } });
        }

        #endregion
    }
}
