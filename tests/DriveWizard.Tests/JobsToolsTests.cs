using System;
using System.Linq;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>Jobs 8-10 (auto-tuning, traceback, setup wizard) on the simulated inverter.</summary>
    public class JobsToolsTests
    {
        /// <summary>Home hub -> D0101 Bluetooth LE -> G4701 tap SIMDRV_0042 -> G4101.</summary>
        internal static AppHarness Connect()
        {
            // The model list update offer is declined (it would open the documents); the drive's documents are downloaded when asked.
            FormsPlatform.Answerer = request =>
                request.Message == "notification_item_update" ? "dialog_button_cancel"
                : request.Title == "dialog_download_troubleshoot_title" ? "dialog_download_troubleshoot_positive" : null;
            var app = AppHarness.StartAtHome(useCloud: true);
            var home = app.Content<AppHomeViewModel>();
            home.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, home.Menus.First(m => m.Id == "D0101")));
            app.WaitFor("D0112");
            var login = app.Dialog<LoginDialogViewModel>();
            login.Account = "tester@example.com";
            login.Password = "drive-test-1";
            login.PositiveCommand.Execute();
            app.WaitFor("D0101");
            var dialog = app.Dialog<InverterConnectionDialogViewModel>();
            dialog.RadioButtonGroup.ClickCommand.Execute(2);
            dialog.ConnectionCommand.Execute();
            app.WaitFor("G4701");
            // The first connect finds the drive's documents missing: they are downloaded, the scan restarts, the drive is tapped again.
            // Then the drive's information D0128 is confirmed and its Bluetooth ID (H9-01) typed into D0129.
            for (int tap = 0; tap < 2 && app.Shown.Last() != "G4101"; tap++)
            {
                var select = app.Content<BluetoothLeSelectionViewModel>();
                app.WaitUntil(() => select.Devices.Any(d => d.DeviceName == "SIMDRV_0042"), "SIMDRV_0042 listed");
                select.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, select.Devices.First(d => d.DeviceName == "SIMDRV_0042")));
                app.WaitUntil(() => app.Shown.Last() is "G4101" or "D0128" || select.IsScanning && !app.Main.IsShowProgressDialog, "connected or scanning again");
            }
            app.Dialog<InverterInformationDialogViewModel>().PositiveCommand.Execute();
            app.WaitFor("D0129");
            var id = app.Dialog<BluetoothIdInputDialogViewModel>();
            foreach (var digit in "1234") id.NumButtonCommand.Execute(digit.ToString());
            id.PositiveCommand.Execute();
            app.WaitFor("G4101");
            return app;
        }

        [Fact]
        public void Explore()
        {
            var app = Connect();
        }
    }
}
