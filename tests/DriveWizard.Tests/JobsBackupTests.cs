using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Host;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.Memobus.Utils;
using Inverter;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.FlickMenu.Base;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Header;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.UI.Fragment.ParameterManager;
using DriveWizard.Utils;
using static DriveWizard.Application.ResourceDefine;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Jobs 11-13: back up, verify and restore on the simulated inverter; local backups; cloud backups.
    /// </summary>
    [Collection(AppStartCollection.Name)]
    public class JobsBackupTests
    {
        /// <summary>A .dwbkp as the export writes it (003 XmlUtil, zipped): backup/&lt;name&gt;.xml and backup/attached/.</summary>
        private static byte[] Dwbkp(string comment, string c101, string attached, string productId = "SIMDRV-2A0015")
        {
            string Param(string no, string name, string value, int kind) =>
                $"<parameter_info><param_no>{no}</param_no><param_name>{name}</param_name><param_value>{value}</param_value><param_unit></param_unit><kind>{kind}</kind></parameter_info>";
            var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><backuplist><header><version><major>1</major><minor>0</minor></version></header>" +
                "<backup_info><app_backuplist_id>00000000000000000001</app_backuplist_id><cloud_backuplist_id></cloud_backuplist_id><update_date>2024-01-02 03:04:05</update_date>" +
                $"<product_series>SIMDRV</product_series><product_id>{productId}</product_id><serial_no>SIM0000042</serial_no><product_type>2A0015</product_type>" +
                "<product_nickname>SIMDRV_0042</product_nickname><control_mode>0</control_mode><capacity>0015</capacity><initialize_mode>0</initialize_mode>" +
                $"<soft_version>1010</soft_version><comment>{comment}</comment><detail_info>{Param("b1-01", "Frequency Reference Selection 1", "2", 1)}" +
                $"{Param("C1-01", "Acceleration Time 1", c101, 1)}</detail_info><backup_param>{Base64Util.Encode("16,2,34,100")}</backup_param><backup_ez_param></backup_ez_param></backup_info></backuplist>";
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    using (var writer = new StreamWriter(zip.CreateEntry("backup/20240102_03_04_05_00.xml").Open(), Encoding.UTF8)) writer.Write(xml);
                    if (attached != null) using (var image = zip.CreateEntry("backup/attached/" + attached).Open()) image.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
                }
                return stream.ToArray();
            }
        }

        /// <summary>Presses a button (else the accept button) of the next alert (confirm/information) that this app shows.</summary>
        private static void Accept(AppHarness app, string what, string button = null)
        {
            DialogRequest alert = null;
            app.WaitUntil(() => (alert = FormsPlatform.OpenDialogs.FirstOrDefault(x => x.Page == app.App.MainPage)) != null, what);
            alert.Answer(button ?? alert.Accept ?? alert.Cancel);
        }

        private static void Menu(ContentViewModelBase screen, string id) => screen.ContextMenuStyle.Single(x => x.Id == id).Action();

        /// <summary>Job 11: Y-stick G5101 backs the simulated inverter up (signing in and connecting on the way), verifies, restores.</summary>
        [Fact]
        public void InverterParametersAreBackedUpVerifiedAndRestored()
        {
            InverterRegistry.Reset();    // the drive as delivered
            var app = AppHarness.StartAtHome(useCloud: true);
            var home = app.Content<AppHomeViewModel>();
            home.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, home.Menus.Single(x => x.Id == "G5101")));
            app.WaitFor("G5101");
            var ystick = app.Content<YstickViewModel>();
            ystick.BackupCommand.Execute();
            LogIn(app, "D0101");
            Connect(app);
            app.WaitFor("D012501");    // backup information: the drive runs DriveWorksEZ (A1-07), its area is backed up too
            var information = app.Dialog<BackupInformationDialogViewModel>();
            information.SwitchButtonCommand2.Execute();
            information.PositiveCommand.Execute();
            app.WaitFor("D0160");    // the EZ password, from the drive's check codes U8-11/U8-12 ("01234" "56789")
            var password = app.Dialog<BackupEzPasswordInputDialogViewModel>();
            foreach (var key in "695509436") password.NumButtonCommand.Execute(key.ToString());
            password.PositiveCommand.Execute();
            app.WaitFor("D0124");
            var note = app.Dialog<NoteDialogViewModel>();
            note.Comment = "as delivered";
            note.PositiveCommand.Execute();
            app.WaitFor("G540101");
            // The drive's changed parameters (C6-02 = 2, d1-01 = 30.00 Hz) from its E2PROM area, as (register, value) pairs.
            var backup = DbBackupParameterInfo.GetBackupParameterListInfo().Single();
            Assert.StartsWith("548,2,640,3000,0,", Base64Util.Decode(backup.backUpData));
            Assert.Equal(new[] { "C6-02", "d1-01" }, DbBackupParameterInfo.GetBackupParameterInfo(backup.backUpKey, false).backupParameterList.Select(x => x.parameterNo));
            Accept(app, "upload it? not now", ResourceUtil.GetString(Strings.dialog_button_cancel));
            app.Back();
            app.WaitFor("G5101");

            // Verify: the drive still matches the backup.
            Choose(app, ystick.VerifyCommand);
            Accept(app, "verify: same data");
            // The drive's d1-01 is changed on its keypad: verify lists it.
            var drive = InverterRegistry.Default;
            SetOnDrive(drive, 0x0280, 2500);
            Choose(app, ystick.VerifyCommand);
            app.WaitFor("G5204");
            Assert.Equal(new[] { "d1-01" }, app.Content<BackupParameterDifferenceViewModel>().BackupDifferenceDatas.Where(x => x.IsDifference).Select(x => x.ParameterNo));
            app.Back();
            app.WaitFor("G5101");

            // Restore (without a backup first): written through the E2PROM area, verified, and the drive holds 30.00 Hz again.
            Choose(app, ystick.RestoreCommand);
            app.WaitFor("D012502");
            app.Dialog<BackupRestoreInformationDialogViewModel>().PositiveCommand.Execute();
            Accept(app, "restored");
            Assert.Equal(3000, drive.GetParameter("d1-01"));
            GoHome(app);
        }

        /// <summary>
        /// The Y-stick's guards: a backup whose two E2PROM reads differ (the drive changed in between) is refused and
        /// not stored; a restore of a backup of another model is refused and writes nothing.
        /// </summary>
        [Fact]
        public void YstickRefusesAChangingBackupAndARestoreOfAnotherModel()
        {
            InverterRegistry.Reset();
            var app = AppHarness.StartAtHome(useCloud: true, file: AppHarness.Download("other.dwbkp", Dwbkp("other model", "10.0", null, "OTHDRV-4A0002")), endsAt: "G5201");
            Accept(app, "import confirmation");
            app.WaitUntil(() => DbBackupParameterInfo.GetBackupParameterListInfo().Count == 1, "imported");
            GoHome(app);
            var home = app.Content<AppHomeViewModel>();
            home.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, home.Menus.Single(x => x.Id == "G5101")));
            app.WaitFor("G5101");
            var ystick = app.Content<YstickViewModel>();

            // d1-01 is changed on the drive after the first E2PROM pass (0x64 replies), at the attribute read (0x61) that follows.
            var drive = InverterRegistry.Default;
            var peripheral = InverterRegistry.Devices[0];
            bool read = false, changed = false;
            void ChangeBetweenReads(byte[] chunk)
            {
                if (changed || chunk.Length < 6 || chunk[3] != 0x67 || chunk[4] != 0) return;
                read |= chunk[5] == 0x64;
                if (read && chunk[5] == 0x61)
                {
                    changed = true;
                    SetOnDrive(drive, 0x0280, 2500);
                }
            }
            peripheral.Notify += ChangeBetweenReads;
            try
            {
                ystick.BackupCommand.Execute();
                LogIn(app, "D0101");
                Connect(app);
                app.WaitFor("D012501");
                app.Dialog<BackupInformationDialogViewModel>().PositiveCommand.Execute();
                Accept(app, "backup failed");
            }
            finally
            {
                peripheral.Notify -= ChangeBetweenReads;
            }
            Assert.True(changed);
            Assert.Equal(ResourceUtil.GetString(Strings.dialog_error_backup_parameter_failed), FormsPlatform.DialogHistory.Last().Message);
            Assert.Single(DbBackupParameterInfo.GetBackupParameterListInfo());

            Choose(app, ystick.RestoreCommand);
            app.WaitFor("D012502");
            app.Dialog<BackupRestoreInformationDialogViewModel>().PositiveCommand.Execute();
            Accept(app, "restore refused");
            Assert.Equal(ResourceUtil.GetString(Strings.dialog_error_restore_inverter_id_wrong), FormsPlatform.DialogHistory.Last().Message);
            Assert.Equal(2500, drive.GetParameter("d1-01"));
            GoHome(app);
        }

        /// <summary>Verify or restore: the backup list G5102 opens, the (only) backup is checked and chosen.</summary>
        private static void Choose(AppHarness app, Prism.Commands.DelegateCommand command)
        {
            command.Execute();
            app.WaitFor("G5102");
            var select = app.Content<BackupParameterSelectViewModel>();
            var row = select.BackupParameters.First();
            if (!row.IsChecked) select.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, row));
            ((OperationFooterStyle)select.FooterStyle).Function1Action();
        }

        /// <summary>A value set on the drive itself (its keypad): written to the old register and stored (ENTER), through its MEMOBUS port.</summary>
        private static void SetOnDrive(SimulatedInverter drive, int register, int value)
        {
            foreach (var (reg, word) in new[] { (register, value), (drive.GetFixedIdRegister(1410), 0) })
            {
                var frame = new byte[] { 1, 0x10, (byte)(reg >> 8), (byte)reg, 0, 1, 2, (byte)(word >> 8), (byte)word };
                Assert.NotNull(drive.Handle(frame.Concat(CRC16Calculator.Calculate(frame)).ToArray()));
            }
        }

        /// <summary>D0101 Bluetooth LE, then G4701 lists the simulated inverter and a tap connects it.</summary>
        private static void Connect(AppHarness app)
        {
            app.WaitFor("D0101");
            var connection = app.Dialog<InverterConnectionDialogViewModel>();
            connection.RadioButtonGroup.ClickCommand.Execute(2);
            connection.ConnectionCommand.Execute();
            app.WaitFor("G4701");
            var selection = app.Content<BluetoothLeSelectionViewModel>();
            // A first connection asks to download the drive's documents, then scans again: the drive is tapped again.
            var rescanned = false;
            selection.Devices.CollectionChanged += (sender, e) => rescanned |= e.Action == NotifyCollectionChangedAction.Reset;
            FormsPlatform.PreparedAnswers.Enqueue(ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive));
            app.TapDevice(selection, "SIMDRV_0042");
            app.WaitUntil(() => rescanned, "documents downloaded");
            app.TapDevice(selection, "SIMDRV_0042");
            app.WaitFor("D0128");    // the drive's information: go on
            app.Dialog<InverterInformationDialogViewModel>().PositiveCommand.Execute();
            app.WaitFor("D0129");    // the drive's Bluetooth ID (H9-01), typed on the dialog's keys
            var id = app.Dialog<BluetoothIdInputDialogViewModel>();
            foreach (var key in "1234") id.NumButtonCommand.Execute(key.ToString());
            id.PositiveCommand.Execute();
        }

        /// <summary>Job 12: a .dwbkp handed to the app is imported; export, compare, attach, delete from the local list.</summary>
        [Fact]
        public void LocalBackupsAreImportedExportedComparedAttachedAndDeleted()
        {
            var app = AppHarness.StartAtHome(file: AppHarness.Download("site-a.dwbkp", Dwbkp("before retrofit", "10.0", "panel.png")), endsAt: "G5201");
            Accept(app, "import confirmation");
            var local = app.Content<LocalBackupParameterViewModel>();
            app.WaitUntil(() => local.BackupParameters.Any(x => x.BackupComment == "before retrofit"), "imported backup listed");

            // Import from the menu: the document picker hands over a second file.
            var picked = Path.Combine(app.DataFolder, "site-b.dwbkp");
            File.WriteAllBytes(picked, Dwbkp("after retrofit", "20.0", null));
            AndroidHost.ActivityResponder = (intent, request) => (Result.Ok, new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(picked)) });
            Menu(local, "M0024");
            Accept(app, "import confirmation");
            app.WaitUntil(() => local.BackupParameters.Count(x => x.DataType == BackupParameterData.RowDataType.BackupRarameterRow) == 2, "two backups listed");
            AndroidHost.ActivityResponder = null;

            // The filter bar G5501: a keyword narrows the list, closing the bar shows every backup again.
            ((ActionBarStyle)local.HeaderStyle).Function2Action();
            var filter = (BackupFilterBarViewModel)app.Main.Header.GetViewModel();
            filter.FilterCommand.Execute("after");
            Assert.Equal(new[] { "after retrofit" }, local.BackupParameters.Where(x => x.DataType == BackupParameterData.RowDataType.BackupRarameterRow).Select(x => x.BackupComment));
            filter.NavigationCommand.Execute();
            Assert.Equal(2, local.BackupParameters.Count(x => x.DataType == BackupParameterData.RowDataType.BackupRarameterRow));

            // Compare the two: G5102, check both, execute -> G5204 flags C1-01.
            Menu(local, "M0023");
            app.WaitFor("G5102");
            var select = app.Content<BackupParameterSelectViewModel>();
            foreach (var row in select.BackupParameters.Where(x => x.DataType == BackupParameterData.RowDataType.BackupRarameterRow).ToList())
                select.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, row));
            ((OperationFooterStyle)select.FooterStyle).Function1Action();
            app.WaitFor("G5204");
            var difference = app.Content<BackupParameterDifferenceViewModel>().BackupDifferenceDatas.Where(x => x.IsDifference).Select(x => x.ParameterNo);
            Assert.Equal(new[] { "C1-01" }, difference);

            // The detail of the first: its imported attachment, a photo taken on the empty page, then the export.
            app.Back();
            app.Back();
            app.WaitFor("G5201");
            local.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, local.BackupParameters.Single(x => x.BackupComment == "before retrofit")));
            app.WaitFor("G540101");
            var detail = app.Content<LocalBackupParameterDetailViewModel>();
            Assert.EndsWith(".png", detail.AttachedDocuments[0].FileName);    // the file from the .dwbkp, copied under a new name
            detail.AttachedDocuments[0].ItemTappedCommand.Execute(detail.AttachedDocuments[0].SavePath);
            app.WaitFor("D0141");    // its preview
            Assert.True(File.Exists(app.Dialog<PreviewImageDialogViewModel>().ImagePath));
            app.Back();
            detail.NextButtonCommand.Execute();
            detail.AttachedDocumentOperationComamnd.Execute();
            DialogRequest sheet = null;
            app.WaitUntil(() => (sheet = FormsPlatform.OpenDialogs.FirstOrDefault(x => x.Page == app.App.MainPage)) != null, "attach choices");
            sheet.Answer(ResourceUtil.GetString(Strings.dialog_item_camera));
            app.WaitUntil(() => !detail.AttachedDocuments[1].IsEmpty, "photo attached");
            var attached = DbBackupParameterInfo.GetBackupUpLoadData(local.BackupParameters.Single(x => x.BackupComment == "before retrofit").BackupNo).attachedDocuments.Split(':');
            Assert.Equal(2, attached.Length);
            Assert.All(attached, path => Assert.True(File.Exists(Path.Combine(app.DataFolder, "files", path)), path));

            int started = AndroidHost.StartedActivities.Count;
            Menu(detail, "M0025");
            app.WaitUntil(() => AndroidHost.StartedActivities.Count > started, "exported file handed to the share sheet");
            using (var zip = ZipFile.OpenRead(Directory.GetFiles(FileControlUtil.GetZipDir(), "*.dwbkp").Single()))
            {
                Assert.Equal(2, zip.Entries.Count(x => x.FullName.StartsWith("backup/attached/")));
                using (var xml = new StreamReader(zip.Entries.Single(x => x.FullName.EndsWith(".xml")).Open()))
                    Assert.Contains("<comment>before retrofit</comment>", xml.ReadToEnd());
            }

            // Delete the second: G5102, check it, execute, confirm.
            app.Back();
            app.WaitFor("G5201");
            Menu(local, "M0022");
            app.WaitFor("G5102");
            select = app.Content<BackupParameterSelectViewModel>();
            select.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, select.BackupParameters.Single(x => x.BackupComment == "after retrofit")));
            ((OperationFooterStyle)select.FooterStyle).Function1Action();
            Accept(app, "delete confirmation");
            Accept(app, "deleted");
            app.WaitFor("G5201");
            Assert.Equal(new[] { "before retrofit" }, DbBackupParameterInfo.GetBackupParameterListInfo().Select(x => x.userComment));
        }

        /// <summary>Job 13: a local backup uploaded (signing in on the way), listed, its comment edited, downloaded, deleted.</summary>
        [Fact]
        public void CloudBackupsAreUploadedListedEditedDownloadedAndDeleted()
        {
            var app = AppHarness.StartAtHome(useCloud: true, file: AppHarness.Download("site-a.dwbkp", Dwbkp("cloud copy", "10.0", null)), endsAt: "G5201");
            Accept(app, "import confirmation");
            var local = app.Content<LocalBackupParameterViewModel>();
            app.WaitUntil(() => local.BackupParameters.Any(x => x.BackupComment == "cloud copy"), "imported backup listed");

            Menu(local, "M0021");
            LogIn(app, "G5102");
            var select = app.Content<BackupParameterSelectViewModel>();
            select.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, select.BackupParameters.First()));
            ((OperationFooterStyle)select.FooterStyle).Function1Action();
            Accept(app, "upload confirmation");
            Accept(app, "uploaded");
            app.WaitFor("G5201");
            var record = AppHarness.Cloud.Service.Backups.Single(x => x.Account == "tester@example.com" && (string)x.Data["comment"] == "cloud copy");

            // The cloud list (flick menu), the detail, a new comment.
            var menu = (FlickMenuViewModelBase)app.Main.FlickMenu.GetViewModel();
            menu.MenuTapCommand.Execute(menu.FlickMenus.Single(x => x.Id == "FM013"));
            app.WaitFor("G5301");
            var cloud = app.Content<CloudBackupParameterViewModel>();
            app.WaitUntil(() => cloud.BackupParameters.Any(x => x.CloudBackupNo == record.CloudBackupId), "uploaded backup listed");
            cloud.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, cloud.BackupParameters.Single(x => x.CloudBackupNo == record.CloudBackupId)));
            app.WaitFor("G540102");
            var detail = app.Content<CloudBackupParameterDetailViewModel>();
            Assert.Contains(detail.BackupParameterDetails, x => x.ParameterNo == "C1-01");
            detail.BackupCommentEditCommad.Execute();
            app.WaitFor("D0124");
            var note = app.Dialog<NoteDialogViewModel>();
            note.Comment = "cloud copy, edited";
            note.PositiveCommand.Execute();
            app.WaitUntil(() => (string)AppHarness.Cloud.Service.Backups.Single(x => x.CloudBackupId == record.CloudBackupId).Data["comment"] == "cloud copy, edited", "comment edited in the cloud");

            // Download it into the local list, then delete it from the cloud.
            Menu(detail, "M0031");
            Accept(app, "download confirmation");
            app.WaitUntil(() => DbBackupParameterInfo.GetBackupParameterListInfo().Count == 2, "downloaded backup stored");
            Menu(detail, "M0032");
            Accept(app, "delete confirmation");
            Accept(app, "deleted");
            Assert.DoesNotContain(AppHarness.Cloud.Service.Backups, x => x.CloudBackupId == record.CloudBackupId);
        }

        /// <summary>
        /// The login dialog D0112 that a cloud call opens for a user who never signed in: the test account signs in,
        /// and the call goes on to <paramref name="next"/>. A first sign-in may ask to open the updated products' documents: not now.
        /// </summary>
        private static void LogIn(AppHarness app, string next)
        {
            app.WaitFor("D0112");
            var login = app.Dialog<LoginDialogViewModel>();
            login.Account = "tester@example.com";
            login.Password = "drive-test-1";
            login.PositiveCommand.Execute();
            app.WaitFor(next);
            NotNowToUpdatedProducts(app);
        }

        /// <summary>A sign-in that finds the product list updated asks to open the documents: not now.</summary>
        private static void NotNowToUpdatedProducts(AppHarness app)
        {
            var update = ResourceUtil.GetString(Strings.notification_item_update);
            foreach (var alert in FormsPlatform.OpenDialogs.Where(x => x.Page == app.App.MainPage && x.Message == update))
                alert.Answer(alert.Cancel);
        }

        /// <summary>Home from the flick menu: the drive is disconnected on the way.</summary>
        private static void GoHome(AppHarness app)
        {
            ((FlickMenuViewModelBase)app.Main.FlickMenu.GetViewModel()).HomeTapCommand.Execute();
            app.WaitFor("G0401");
            app.WaitUntil(() => !ApplicationInformation.GetInstance().IsInverterConnected(), "drive disconnected");
        }
    }
}
