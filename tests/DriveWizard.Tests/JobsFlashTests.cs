using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Control;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Settings;
using DriveWizard.Utils;
using ICSharpCode.SharpZipLib.Zip;
using Inverter;
using Android.Hardware.Usb;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Job 14: a firmware file (.dwfw) written to the drive's flash, or over USB to its keypad's, from the app's start.
    /// </summary>
    public class JobsFlashTests
    {
        private const long FlagAddress = 0xFFFF37F0;    // where a drive whose product id ends in "70" finds the file's product id
        private const long KeypadAddress = 0x00012000;    // in the keypad's flash sectors

        /// <summary>An S3 record (address, data, checksum), as the drive's firmware files hold them.</summary>
        private static string S3(long address, byte[] data)
        {
            var bytes = new[] { (byte)(data.Length + 5) }.Concat(BitConverter.GetBytes((uint)address).Reverse()).Concat(data).ToArray();
            return "S3" + Convert.ToHexString(bytes) + ((byte)~bytes.Sum(b => b)).ToString("X2");
        }

        /// <summary>A .dwfw: a zip holding one S-record file, locked with the password the app derives from what the user types.</summary>
        private static byte[] Dwfw(string productId, string typedPassword, long address)
        {
            var image = Encoding.ASCII.GetBytes(productId + "-firmware-image-0123456789ab");
            string srec = string.Join("\r\n", S3(address, image.Take(16).ToArray()), S3(address + 16, image.Skip(16).ToArray()), "S70500000000FA") + "\r\n";
            var file = new MemoryStream();
            using (var zip = new ZipOutputStream(file) { Password = AesUtil.EncryptString(typedPassword) })
            {
                zip.PutNextEntry(new ZipEntry("firmware.mot"));
                zip.Write(Encoding.ASCII.GetBytes(srec));
            }
            return file.ToArray();
        }

        /// <summary>The dialog of that type, once it shows (a screen's Loaded may open it before the screen is reported).</summary>
        private static T Dialog<T>(AppHarness app) where T : class
        {
            app.WaitUntil(() => app.Main.Dialog?.GetViewModel() is T, typeof(T).Name);
            return app.Dialog<T>();
        }

        private static void Tap(AppHarness app, object item, string next)
        {
            ((dynamic)app.Main.Content.GetViewModel()).ItemTappedCommand.Execute(new ItemTappedEventArgs(null, item));
            app.WaitFor(next);
        }

        /// <summary>
        /// Signed in, admin mode on (settings, the admin password), the .dwfw opened with the running app; the home
        /// hub hands it to settings, which unzips it (D0161) and opens G0701.
        /// </summary>
        private static AppHarness OpenFlashWrite(string productId, int target, long address = FlagAddress)
        {
            var app = AppHarness.StartAtHome(useCloud: true);
            Tap(app, app.Content<AppHomeViewModel>().Menus.First(x => x.Id == "D0112"), "D0112");
            var login = app.Dialog<LoginDialogViewModel>();
            login.Account = "tester@example.com";
            login.Password = "drive-test-1";
            FormsPlatform.PreparedAnswers.Enqueue(ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel));    // "product info updated, open the documents?"
            login.PositiveCommand.Execute();
            app.WaitUntil(() => !string.IsNullOrEmpty(DependencyService.Get<DriveWizard.DependencyServices.IPreference>().GetTicket()) && app.Main.ProgressDialog == null, "signed in");

            DbApi.OpenDatabase().ExecSQL("UPDATE admin_mode_manager SET password = ? WHERE _id = 1", AesUtil.EncryptString("admin-pass"));    // this site's admin password
            Tap(app, app.Content<AppHomeViewModel>().Menus.First(x => x.Id == "G0501"), "G0501");
            Tap(app, app.Content<SettingsViewModel>().SettingsList.First(x => x.SettingId == 23), "D0161");
            app.Dialog<PasswordInputDialogViewModel>().Password = "admin-pass";
            app.Dialog<PasswordInputDialogViewModel>().PositiveCommand.Execute();
            app.WaitUntil(() => DependencyService.Get<DriveWizard.DependencyServices.IPreference>().GetAdminMode(), "admin mode");

            DriveWizard.Example.Start.Open(AppHarness.Download("firmware.dwfw", Dwfw(productId, "fw-pass", address)));
            var password = Dialog<PasswordInputDialogViewModel>(app);    // G0401 -> G0501 (import) -> the file's password D0161
            password.Password = "fw-pass";
            password.PositiveCommand.Execute();
            var where = Dialog<CheckSelectDialogViewModel>(app);    // G0701: where to write (D0159)
            where.RadioButtonGroup.ClickCommand.Execute(target);
            where.OkCommand.Execute();
            return app;
        }

        /// <summary>
        /// What a user does when the app asks for the drive: D0101 Bluetooth LE, G4701 SIMDRV_0042 (its documents are
        /// downloaded first, then it is picked again), the drive's information D0128, its Bluetooth ID D0129.
        /// </summary>
        private static void Connect(AppHarness app)
        {
            var connection = Dialog<InverterConnectionDialogViewModel>(app);
            connection.RadioButtonGroup.ClickCommand.Execute(2);
            connection.ConnectionCommand.Execute();
            app.WaitFor("G4701");
            var selection = app.Content<BluetoothLeSelectionViewModel>();
            int scans = 0;
            selection.Devices.CollectionChanged += (sender, e) => scans += e.Action == NotifyCollectionChangedAction.Reset ? 1 : 0;
            FormsPlatform.PreparedAnswers.Enqueue(ResourceUtil.GetString(ResourceDefine.Strings.dialog_download_troubleshoot_positive));
            for (int pick = 0; pick < 2; pick++)
            {
                app.WaitUntil(() => scans == pick && selection.Devices.Any(x => x.DeviceName == "SIMDRV_0042"), "SIMDRV_0042 listed");
                app.TapDevice(selection, "SIMDRV_0042");
            }
            Dialog<InverterInformationDialogViewModel>(app).PositiveCommand.Execute();
            var id = Dialog<BluetoothIdInputDialogViewModel>(app);
            foreach (char digit in "1234") id.NumButtonCommand.Execute(digit.ToString());
            id.PositiveCommand.Execute();
        }

        /// <summary>Execute (enabled once the target is chosen), connect, the controller type D0162 and the bytes per write D0159.</summary>
        private static void Execute(AppHarness app)
        {
            var footer = (OperationFooterViewModel)app.Main.Footer.GetViewModel();
            app.WaitUntil(() => footer.IsEnabledFunction1, "execute enabled");
            footer.Function1Command.Execute();
            Connect(app);
            var gem = Dialog<GemCheckSelectDialogViewModel>(app);
            gem.RadioButtonGroup.ClickCommand.Execute(1);
            gem.OkCommand.Execute();
            var size = Dialog<CheckSelectDialogViewModel>(app);
            size.RadioButtonGroup.ClickCommand.Execute(256);
            size.OkCommand.Execute();
        }

        private static SimulatedInverter Drive => InverterRegistry.Devices.Single(x => x.Name == "SIMDRV_0042").Inverter;

        /// <summary>
        /// Job 14: the file's records land in the drive's flash (0x73/0 flash mode, 0x73/1 clear, 0x73/2 writes to slave
        /// 0xE0), in place of an older image the block held; over Bluetooth LE the link stays up after the mode change, so
        /// the app goes on without reconnecting.
        /// </summary>
        [Fact]
        public void FirmwareFileIsWrittenToTheDrivesFlash()
        {
            var olderImage = new[] { MemobusCommandCreator.CreateWriteFlashModeCommandInfo(0xE0),
                MemobusCommandCreator.CreateFlashWriteCommandInfo(0xE0, FlagAddress - 16, new int[64]), MemobusCommandCreator.CreateWriteFlashSoftResetCommandInfo(0xE0) };
            foreach (var command in olderImage) Drive.Handle(command.GetCommand().Encode());
            var app = OpenFlashWrite("5S70", 1);    // the inverter, the file's areas
            try
            {
                Execute(app);
                string written = ResourceUtil.GetString(ResourceDefine.Strings.dialog_message_firmware_write_success);
                app.WaitUntil(() => FormsPlatform.OpenDialogs.Any(x => x.Message == written), "written");    // D0157 showed the progress
                FormsPlatform.OpenDialogs.Last(x => x.Message == written).Answer(ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_ok));
                app.WaitFor("G0401");

                var erased = Enumerable.Repeat((byte)0xFF, 16);
                Assert.Equal(erased.Concat(Encoding.ASCII.GetBytes("5S70-firmware-image-0123456789ab")).Concat(erased), Drive.ReadFlash(false, FlagAddress - 16, 64));
                Assert.True(Drive.FlashMode);    // until the drive restarts
            }
            finally
            {
                Drive.Handle(MemobusCommandCreator.CreateWriteFlashSoftResetCommandInfo(0xE0).GetCommand().Encode());    // the drive restarts
            }
        }

        /// <summary>
        /// Job 14 to the keypad's flash (D0159 choice 2): with no keypad plugged in the app says so; its keypad plugged
        /// in over USB, the file's records land byte for byte in the keypad's flash (0x7A clears its sectors, 0x79 writes).
        /// </summary>
        [Fact]
        public void FirmwareFileIsWrittenToTheKeypadsFlashOverUsb()
        {
            var app = OpenFlashWrite("5S70", 2, KeypadAddress);
            var keypad = new UsbPort(Drive, UsbPort.KeypadProductId);
            try
            {
                var footer = (OperationFooterViewModel)app.Main.Footer.GetViewModel();
                app.WaitUntil(() => footer.IsEnabledFunction1, "execute enabled");
                footer.Function1Command.Execute();
                string unplugged = ResourceUtil.GetString(ResourceDefine.Strings.dialog_message_strategy_usb_disconnected);
                app.WaitUntil(() => FormsPlatform.OpenDialogs.Any(x => x.Message == unplugged), "no keypad told");
                FormsPlatform.OpenDialogs.Last(x => x.Message == unplugged).Answer(ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_ok));

                UsbHost.Attach(keypad);
                footer.Function1Command.Execute();
                string written = ResourceUtil.GetString(ResourceDefine.Strings.dialog_message_firmware_write_success);
                app.WaitUntil(() => FormsPlatform.OpenDialogs.Any(x => x.Message == written), "written");
                FormsPlatform.OpenDialogs.Last(x => x.Message == written).Answer(ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_ok));
                app.WaitFor("G0401");

                Assert.Equal("5S70-firmware-image-0123456789ab", Encoding.ASCII.GetString(keypad.Inverter.ReadFlash(true, KeypadAddress, 32)));
            }
            finally
            {
                UsbHost.Detach(keypad);
            }
        }

        /// <summary>Writing the whole flash with another product's file needs a confirmation; declined, the drive stays as it is.</summary>
        [Fact]
        public void AnotherProductsFileForTheWholeFlashIsRefused()
        {
            var app = OpenFlashWrite("5A40", 0);    // the inverter, all areas
            Execute(app);
            string mismatch = ResourceUtil.GetString(ResourceDefine.Strings.dialog_confirm_inverter_id_mismatch);
            app.WaitUntil(() => FormsPlatform.OpenDialogs.Any(x => x.Message == mismatch), "the mismatch asked");
            FormsPlatform.OpenDialogs.Last(x => x.Message == mismatch).Answer(ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel));
            app.WaitFor("G0401");
            Assert.False(Drive.FlashMode);
        }

        /// <summary>A flash reply (slave 0xE0) fails when the upper nibble of its function byte is 0xF (the drive's 0xF3).</summary>
        [Fact]
        public void FlashReplyWithFunctionF3IsAFailure()
        {
            var control = new MemobusControl(0xE0, null, new ResponseQueue());
            Assert.Equal(MemobusControl.MessageCheckResultEnum.FAILURE, control.IsSuccess(new byte[] { 0xE0, 0xF3, 0x22 }));
            Assert.Equal(MemobusControl.MessageCheckResultEnum.SUCCESS, control.IsSuccess(new byte[] { 0xE0, 0x73, 0x01, 0x00, 0x06 }));
        }
    }
}
