using System;
using System.Linq;
using DriveWizard.Application;
using Drivewizard.Application;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.FlickMenu.Base;
using DriveWizard.UI.Fragment.Basic;
using Inverter;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Jobs 5-7 on the simulated inverter (a fresh one per test): connect, monitor and drive, edit parameters.
    /// </summary>
    [Collection(AppStartCollection.Name)]
    public class JobsInverterTests
    {
        private const string DownloadDocuments = "dialog_download_troubleshoot_positive";

        /// <summary>Signed in at the home hub, the smart operator's connection-type dialog D0101 open.</summary>
        private static AppHarness OpenConnectionDialog()
        {
            InverterRegistry.Reset();
            var app = AppHarness.StartAtHome(useCloud: true);
            TapSmartOperator(app);
            app.WaitFor("D0112");    // connecting needs a signed-in user
            var login = app.Dialog<LoginDialogViewModel>();
            login.Account = "tester@example.com";
            login.Password = "drive-test-1";
            login.PositiveCommand.Execute();
            app.WaitFor("D0101");
            return app;
        }

        private static void TapSmartOperator(AppHarness app)
        {
            var home = app.Content<AppHomeViewModel>();
            home.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, home.Menus.Single(x => x.Id == "D0101")));
        }

        /// <summary>D0101 Bluetooth LE, G4701 lists the simulator, a tap connects: the smart operator G4101.</summary>
        internal static AppHarness ConnectOverBluetoothLe()
        {
            var app = OpenConnectionDialog();
            var connection = app.Dialog<InverterConnectionDialogViewModel>();
            connection.RadioButtonGroup.ClickCommand.Execute(2);
            connection.ConnectionCommand.Execute();
            app.WaitFor("G4701");
            var selection = app.Content<BluetoothLeSelectionViewModel>();
            // The first connection of a model offers its documents: downloading them ends in a new scan.
            FormsPlatform.PreparedAnswers.Enqueue(DownloadDocuments);
            TapDevice(app, selection, "SIMDRV_0042");
            app.WaitUntil(() => FormsPlatform.DialogHistory.Any(x => x.Answered == DownloadDocuments) && selection.IsScanning, "documents downloaded, a new scan");
            TapDevice(app, selection, "SIMDRV_0042");
            app.WaitFor("D0128");
            var info = app.Dialog<InverterInformationDialogViewModel>();
            Assert.Equal(InverterRegistry.Default.SerialNumber, info.SerialNo);
            info.PositiveCommand.Execute();
            app.WaitFor("D0129");    // the drive's Bluetooth id (H9-01), asked once
            var id = app.Dialog<BluetoothIdInputDialogViewModel>();
            foreach (char digit in "1234") id.NumButtonCommand.Execute(digit.ToString());
            id.PositiveCommand.Execute();
            app.WaitFor("G4101");
            return app;
        }

        private static void TapDevice(AppHarness app, BluetoothLeSelectionViewModel selection, string name)
        {
            app.WaitUntil(() => selection.Devices.Any(x => x.DeviceName == name), name + " listed");
            selection.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, selection.Devices.First(x => x.DeviceName == name)));
        }

        /// <summary>The smart operator menu's home entry: disconnects and goes back to the home hub.</summary>
        internal static void GoHome(AppHarness app)
        {
            ((DwFlickMenuStyleBase)app.Main.Content.GetViewModel().FlickMenuStyle).HomeBackAction();
            app.WaitFor("G0401");
            app.WaitUntil(() => !ApplicationInformation.GetInstance().IsInverterConnected(), "disconnected");
        }

        /// <summary>Job 5: connected over Bluetooth LE, the drive's data read, LED on, status poll running.</summary>
        [Fact]
        public void ConnectingOverBluetoothLeReadsTheDriveAndShowsTheSmartOperator()
        {
            var app = ConnectOverBluetoothLe();
            Assert.Equal("SIM0000042", InverterInformation.GetInstance().GetInverterInfo().GetSerialNo());
            GoHome(app);
        }

        /// <summary>Job 5 over Wi-Fi: D0101 with this machine's address, MEMOBUS/TCP to the simulator.</summary>
        [Fact]
        public void ConnectingOverWiFiReadsTheDrive()
        {
            var app = OpenConnectionDialog();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                // The first connection downloads the model's documents and goes back home.
                if (attempt == 0) FormsPlatform.PreparedAnswers.Enqueue(DownloadDocuments);
                else
                {
                    app.WaitFor("G0401");
                    TapSmartOperator(app);
                    app.WaitFor("D0101");
                }
                var connection = app.Dialog<InverterConnectionDialogViewModel>();
                connection.RadioButtonGroup.ClickCommand.Execute(3);
                (connection.IpAddress0, connection.IpAddress1, connection.IpAddress2, connection.IpAddress3) = ("127", "0", "0", "1");
                connection.ConnectionCommand.Execute();
            }
            app.WaitFor("D0128");
            Assert.Equal(InverterRegistry.Default.SerialNumber, app.Dialog<InverterInformationDialogViewModel>().SerialNo);
            app.Dialog<InverterInformationDialogViewModel>().PositiveCommand.Execute();
            app.WaitFor("G4101");
            GoHome(app);
        }
    
        /// <summary>
        /// Job 5's dead ends: USB with no device attached can't be chosen in D0101; a Bluetooth LE device that
        /// never answers ends, after the app's retries, in its own disconnect (error dialog, not connected).
        /// </summary>
        [Fact]
        public void NoUsbDeviceCannotBeChosenAndASilentDeviceEndsInTheDisconnect()
        {
            var app = OpenConnectionDialog();
            InverterRegistry.Add(new BlePeripheral(SimulatedInverter.Load(SimulatedInverter.DefaultDataFile), "SIMDRV_0043") { Silent = true });
            var connection = app.Dialog<InverterConnectionDialogViewModel>();
            connection.RadioButtonGroup.ClickCommand.Execute(0);
            Assert.False(connection.ConnectionCommand.CanExecute());
            connection.RadioButtonGroup.ClickCommand.Execute(2);
            connection.ConnectionCommand.Execute();
            app.WaitFor("G4701");
            FormsPlatform.Answerer = dialog => dialog.Accept ?? dialog.Cancel;
            try
            {
                TapDevice(app, app.Content<BluetoothLeSelectionViewModel>(), "SIMDRV_0043");
                Assert.True(FormsPlatform.RunUntil(() => FormsPlatform.DialogHistory.Any(x => x.Message.Contains("dialog_message_time_out_command")), TimeSpan.FromSeconds(60)));
                Assert.False(ApplicationInformation.GetInstance().IsInverterConnected());
            }
            finally
            {
                FormsPlatform.Answerer = null;
            }
        }
    }
}
