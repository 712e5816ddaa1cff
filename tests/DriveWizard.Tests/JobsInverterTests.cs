using System;
using System.Collections.ObjectModel;
using System.Linq;
using DriveWizard.Application;
using Drivewizard.Application;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.FlickMenu.Base;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;
using DriveWizard.UI.Fragment.Header;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;
using Android.Host;
using Inverter;
using Android.Hardware.Usb;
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
        private const string DownloadDocuments = "Download";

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
            int alerts = FormsPlatform.DialogHistory.Count;    // those of tests before
            app.TapDevice(selection, "SIMDRV_0042");
            app.WaitUntil(() => FormsPlatform.DialogHistory.Skip(alerts).Any(x => x.Answered == DownloadDocuments) && selection.IsScanning, "documents downloaded, a new scan");
            app.TapDevice(selection, "SIMDRV_0042");
            app.WaitFor("D0128");
            var info = app.Dialog<InverterInformationDialogViewModel>();
            Assert.Equal(new[] { "SIMDRV", "SD2A0015AAA", InverterRegistry.Default.SerialNumber, "01010" },
                new[] { info.ProductSeries, info.InverterType, info.SerialNo, info.SoftwareVersion });
            info.PositiveCommand.Execute();
            app.WaitFor("D0129");    // the drive's Bluetooth id (H9-01), asked once
            var id = app.Dialog<BluetoothIdInputDialogViewModel>();
            foreach (char digit in "1234") id.NumButtonCommand.Execute(digit.ToString());
            id.PositiveCommand.Execute();
            app.WaitFor("G4101");
            return app;
        }

        /// <summary>The smart operator menu's home entry: disconnects and goes back to the home hub.</summary>
        internal static void GoHome(AppHarness app)
        {
            ((DwFlickMenuStyleBase)app.Main.Content.GetViewModel().FlickMenuStyle).HomeBackAction();
            app.WaitFor("G0401");
            app.WaitUntil(() => !ApplicationInformation.GetInstance().IsInverterConnected(), "disconnected");
            DismissAlerts();
        }

        /// <summary>Alerts left open (the product-update question of the home hub) are dismissed, as a user would.</summary>
        private static void DismissAlerts()
        {
            foreach (var alert in FormsPlatform.OpenDialogs) alert.Answer(alert.Cancel ?? alert.Accept);
        }

        /// <summary>Job 5: connected over Bluetooth LE, the drive's data read, LED on, status poll running.</summary>
        [Fact]
        public void ConnectingOverBluetoothLeReadsTheDriveAndShowsTheSmartOperator()
        {
            var app = ConnectOverBluetoothLe();
            var drive = InverterRegistry.Default;
            Assert.Equal("SIM0000042", InverterInformation.GetInstance().GetInverterInfo().GetSerialNo());
            Assert.NotEqual(0, drive.GetRegister(drive.GetFixedIdRegister(1400)));
            app.WaitUntil(() => app.Content<OperationMonitorViewModel>().StatusMonitorRunReady, "status polled");
            GoHome(app);
        }

        /// <summary>
        /// Connects with the way chosen in D0101 (choose gets the dialog and the attempt) until the drive's information
        /// D0128 shows: the first connection downloads the model's documents and goes back home, the second connects.
        /// </summary>
        private static void ConnectInD0101(AppHarness app, Action<InverterConnectionDialogViewModel, int> choose)
        {
            for (int attempt = 0; attempt < 2; attempt++)
            {
                if (attempt == 0) FormsPlatform.PreparedAnswers.Enqueue(DownloadDocuments);
                else
                {
                    app.WaitFor("G0401");
                    TapSmartOperator(app);
                    app.WaitFor("D0101");
                }
                var connection = app.Dialog<InverterConnectionDialogViewModel>();
                choose(connection, attempt);
                connection.ConnectionCommand.Execute();
            }
            app.WaitFor("D0128");
        }

        /// <summary>Job 5 over Wi-Fi: D0101 with this machine's address, MEMOBUS/TCP to the simulator.</summary>
        [Fact]
        public void ConnectingOverWiFiReadsTheDrive()
        {
            var app = OpenConnectionDialog();
            ConnectInD0101(app, (connection, attempt) =>
            {
                connection.RadioButtonGroup.ClickCommand.Execute(3);
                (connection.IpAddress0, connection.IpAddress1, connection.IpAddress2, connection.IpAddress3) = ("127", "0", "0", "1");
            });
            Assert.Equal(InverterRegistry.Default.SerialNumber, app.Dialog<InverterInformationDialogViewModel>().SerialNo);
            app.Dialog<InverterInformationDialogViewModel>().PositiveCommand.Execute();
            app.WaitFor("G4101");
            GoHome(app);
        }

        /// <summary>
        /// Bluetooth LE needs the device's location on and the location permission: off, D0101 asks to turn it on
        /// (D0132); denied, it explains the permission (D0131). Declined, no scan starts.
        /// </summary>
        [Fact]
        public void BluetoothLeNeedsLocationOnAndItsPermission()
        {
            var app = OpenConnectionDialog();
            void Declined(string asked)
            {
                var connection = app.Dialog<InverterConnectionDialogViewModel>();
                connection.RadioButtonGroup.ClickCommand.Execute(2);
                connection.ConnectionCommand.Execute();
                app.WaitFor(asked);
                app.Main.Dialog.GetViewModel().NegativeCommand.Execute();
                app.WaitUntil(() => !app.Main.IsShowDialog, asked + " declined");
            }
            try
            {
                AndroidHost.LocationEnabled = false;
                Declined("D0132");
                (AndroidHost.LocationEnabled, AndroidHost.PermissionsGranted) = (true, false);
                TapSmartOperator(app);
                app.WaitFor("D0101");
                Declined("D0131");
                Assert.DoesNotContain("G4701", app.Shown);
            }
            finally
            {
                (AndroidHost.LocationEnabled, AndroidHost.PermissionsGranted) = (true, true);
            }
        }

        /// <summary>
        /// Job 5 over USB: D0101 offers USB once the simulated inverter is plugged in (the attach broadcast), connecting
        /// reads the drive (D0128) and the monitor G4101 polls it; unplugged, the app's own disconnect (error dialog
        /// with the USB advice, not connected, home hub).
        /// </summary>
        [Fact]
        public void ConnectingOverUsbReadsTheDriveAndUnpluggingDisconnects()
        {
            var app = OpenConnectionDialog();
            var port = new UsbPort(InverterRegistry.Default);
            try
            {
                ConnectInD0101(app, (connection, attempt) =>
                {
                    connection.RadioButtonGroup.ClickCommand.Execute(0);
                    if (attempt == 0)
                    {
                        Assert.False(connection.IsConnectionEnable);    // nothing plugged in
                        UsbHost.Attach(port);
                        app.WaitUntil(() => connection.IsConnectionEnable, "USB offered");
                    }
                });
                var info = app.Dialog<InverterInformationDialogViewModel>();
                Assert.Equal(new[] { "SD2A0015AAA", InverterRegistry.Default.SerialNumber }, new[] { info.InverterType, info.SerialNo });
                info.PositiveCommand.Execute();
                app.WaitFor("G4101");
                app.WaitUntil(() => app.Content<OperationMonitorViewModel>().StatusMonitorRunReady, "status polled");

                FormsPlatform.Answerer = dialog => dialog.Accept ?? dialog.Cancel;
                int alerts = FormsPlatform.DialogHistory.Count;
                UsbHost.Detach(port);
                string unplugged = ResourceUtil.GetString(ResourceDefine.Strings.dialog_message_strategy_usb_disconnected);
                app.WaitUntil(() => FormsPlatform.DialogHistory.Skip(alerts).Any(x => x.Message?.Contains(unplugged) == true), "the disconnect told");
                Assert.False(ApplicationInformation.GetInstance().IsInverterConnected());
                app.WaitFor("G0401");
            }
            finally
            {
                FormsPlatform.Answerer = null;
                UsbHost.Detach(port);
                DismissAlerts();
            }
        }

        /// <summary>
        /// Job 5's dead end: a Bluetooth LE device that never answers ends, after the app's retries, in its own
        /// disconnect (error dialog, not connected, home hub).
        /// </summary>
        [Fact]
        public void ASilentDeviceEndsInTheDisconnect()
        {
            var app = OpenConnectionDialog();
            InverterRegistry.Add(new BlePeripheral(SimulatedInverter.Load(SimulatedInverter.DefaultDataFile), "SIMDRV_0043") { Silent = true });
            var connection = app.Dialog<InverterConnectionDialogViewModel>();
            connection.RadioButtonGroup.ClickCommand.Execute(2);
            connection.ConnectionCommand.Execute();
            app.WaitFor("G4701");
            FormsPlatform.Answerer = dialog => dialog.Accept ?? dialog.Cancel;
            try
            {
                int alerts = FormsPlatform.DialogHistory.Count;
                app.TapDevice(app.Content<BluetoothLeSelectionViewModel>(), "SIMDRV_0043");
                Assert.True(FormsPlatform.RunUntil(() => FormsPlatform.DialogHistory.Skip(alerts).Any(x => x.Message?.Contains("The drive did not answer a command in time.") == true), TimeSpan.FromSeconds(60)));
                Assert.False(ApplicationInformation.GetInstance().IsInverterConnected());
                app.WaitFor("G0401");
            }
            finally
            {
                FormsPlatform.Answerer = null;
                DismissAlerts();
                InverterRegistry.Reset();
            }
        }

        private static object Bound(object viewModel, string property) => viewModel.GetType().GetProperty(property).GetValue(viewModel);

        /// <summary>
        /// Job 6: the monitor G4101 reads the drive; the panel P0001 takes the run and frequency sources, sets
        /// 40 Hz, runs forward (U1-02 shown in G4101, D0126 and the filter G4601/G4602), stops; an external fault
        /// is shown, its detail G4901/G4902 read, and reset.
        /// </summary>
        [Fact]
        public void MonitorAndDrive()
        {
            var app = ConnectOverBluetoothLe();
            var drive = InverterRegistry.Default;
            var monitor = app.Content<OperationMonitorViewModel>();
            string Value(string parameterNo) => monitor.SwipItemSource[monitor.SwipPosition].ParameterDatas.FirstOrDefault(x => x.ParameterNo == parameterNo)?.ParameterValue;
            app.WaitUntil(() => monitor.SwipItemSource.Count > 0 && Value("U1-02") != null, "monitor rows");
            var panel = (OperationPanelViewModel)app.Main.Panel.GetViewModel();
            FormsPlatform.Answerer = dialog => dialog.Accept ?? dialog.Cancel;
            try
            {
                app.TakeSourcesAndSetReference("40.00");
                Assert.Equal(2, drive.GetParameter("b1-01"));
                panel.Function2Command.Execute();    // forward
                app.WaitUntil(() => drive.Running && Value("U1-02") == "40.00 Hz", "running at 40 Hz, shown");
                // The monitor detail D0126 of U1-02, and the filter (G4601 bar, G4602 results) for "Output Frequency".
                monitor.ItemTappedCommand.Execute(monitor.SwipItemSource[monitor.SwipPosition].ParameterDatas.First(x => x.ParameterNo == "U1-02"));
                app.WaitFor("D0126");
                Assert.Equal("40.00 Hz", app.Dialog<MonitorDetailDialogViewModel>().ParameterValue);
                app.Dialog<MonitorDetailDialogViewModel>().NegativeCommand.Execute();
                ((ActionBarStyle)monitor.HeaderStyle).Function2Action();
                app.WaitUntil(() => app.Main.Header.GetViewModel() is FilterBarViewModel, "filter bar");
                ((FilterBarViewModel)app.Main.Header.GetViewModel()).FilterCommand.Execute("Output Frequency");
                app.WaitFor("G4602");
                app.WaitUntil(() => app.Content<FilterResultViewModel>().ParameterDatas.Any(x => x.ParameterNo == "U1-02" && x.ParameterValue == "40.00 Hz"), "U1-02 filtered");
                ((FilterBarViewModel)app.Main.Header.GetViewModel()).NavigationCommand.Execute();
                app.WaitFor("G4101");
                panel.Function1Command.Execute();    // stop
                app.WaitUntil(() => !drive.Running, "stopped");

                // An external fault (terminal input) trips the drive: the alarm bar shows it, its detail, reset.
                var frame = new byte[] { 1, 6, 0, (byte)drive.GetFixedIdRegister(1201), 0, 4 };
                drive.Handle(frame.Concat(CRC16Calculator.Calculate(frame)).ToArray());
                app.WaitUntil(() => monitor.IsVisibleAlarmReset && !string.IsNullOrEmpty(monitor.AlarmInfo), "fault shown");
                Assert.StartsWith("EF0", monitor.AlarmInfo);
                FormsPlatform.PreparedAnswers.Enqueue("Show alarm details");
                monitor.AlarmTappedCommand.Execute();
                app.WaitFor("G4901");
                var causes = app.Main.Content.GetViewModel();    // its view models are internal: read as the bindings do
                Assert.Contains("EF0", (string)Bound(causes, "ParameterName"));
                ((DelegateCommand<object>)Bound(causes, "ItemTappedCommand")).Execute(new ItemTappedEventArgs(null, ((System.Collections.IList)Bound(causes, "AlarmDetails"))[1]));
                app.WaitFor("G4902");
                Assert.Contains("external fault signal", (string)Bound(app.Main.Content.GetViewModel(), "CauseText"));
                ((ActionBarStyle)app.Main.Content.GetViewModel().HeaderStyle).NavigationAction();
                app.WaitFor("G4901");
                ((ActionBarStyle)app.Main.Content.GetViewModel().HeaderStyle).NavigationAction();
                app.WaitFor("G4101");
                app.Content<OperationMonitorViewModel>().AlarmResetCommand.Execute();
                app.WaitUntil(() => drive.FaultCode == 0 && !app.Content<OperationMonitorViewModel>().IsVisibleAlarmReset, "fault reset");
            }
            finally
            {
                FormsPlatform.Answerer = null;
            }
            GoHome(app);
        }

        /// <summary>A tap on an entry of the smart operator's flick menu (M0001).</summary>
        private static void TapMenu(AppHarness app, string id)
        {
            var page = (MasterDetailPage)((NavigationPage)app.App.MainPage).CurrentPage;
            var menu = (FlickMenuViewModelBase)((FlickMenuPageViewModelBase)page.Master.BindingContext).FlickMenu.GetViewModel();
            menu.MenuTapCommand.Execute(menu.FlickMenus.Single(x => x.Id == id));
        }

        /// <summary>The rows of a parameter page swiped to, with the sub-category holding the parameter opened.</summary>
        private static ObservableCollection<ParameterMonitorData> ShowParameter(AppHarness app, ParameterSettingViewModel settings, string parameterNo)
        {
            settings.SwipPosition = settings.SwipItemSource.IndexOf(settings.SwipItemSource.Single(x => x.CategoryId == parameterNo.Substring(0, 1)));
            var rows = settings.SwipItemSource[settings.SwipPosition].ParameterDatas;
            string subCategory = parameterNo.Substring(0, 2);
            app.WaitUntil(() => rows.Any(x => x.ParameterNo == parameterNo || x.ParameterNo == subCategory && !x.IsExpand), subCategory + " listed");
            if (!rows.Any(x => x.ParameterNo == parameterNo)) settings.ItemTappedCommand.Execute(rows.First(x => x.ParameterNo == subCategory));
            app.WaitUntil(() => rows.Any(x => x.ParameterNo == parameterNo && x.ParameterValue != null), parameterNo + " read");
            return rows;
        }

        /// <summary>
        /// Job 7: G4102 writes C1-01 (D01062), C6-02 (D0107) and o2-04 (D01063) to the drive with ENTER; the starred
        /// C1-01 in G4103 and its filter bar G46011; G4301 lists what differs from the defaults; G4401 lists the
        /// writes, and C1-01's old value goes back through D0108.
        /// </summary>
        [Fact]
        public void EditParameters()
        {
            var app = ConnectOverBluetoothLe();
            var drive = InverterRegistry.Default;
            TapMenu(app, "FM002");
            app.WaitFor("G4102");
            var settings = app.Content<ParameterSettingViewModel>();
            app.WaitUntil(() => settings.SwipItemSource.Count > 0, "parameter pages");
            FormsPlatform.Answerer = dialog => dialog.Accept ?? dialog.Cancel;
            try
            {
                var rows = ShowParameter(app, settings, "C1-01");
                settings.ItemTappedCommand.Execute(rows.First(x => x.ParameterNo == "C1-01"));
                app.WaitFor("D01062");
                var editor = app.Dialog<ParameterDecimalEditorDialogViewModel>();
                foreach (string key in new[] { "5", ".", "5" }) editor.InputButtonCommand.Execute(key);
                editor.PositiveCommand.Execute();
                app.WaitUntil(() => drive.GetParameter("C1-01") == 55 && app.Main.ProgressDialog == null, "C1-01 written");
                Assert.Equal(55, drive.GetStoredParameter("C1-01"));    // ENTER sent
                settings.FavoriteClickCommand.Execute(rows.First(x => x.ParameterNo == "C1-01"));

                rows = ShowParameter(app, settings, "C6-02");
                settings.ItemTappedCommand.Execute(rows.First(x => x.ParameterNo == "C6-02"));
                app.WaitFor("D0107");
                var select = app.Dialog<ParameterSelectEditorDialogViewModel>();
                select.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, select.ParameterSelectDatas.Single(x => x.ParameterData.GetValue() == 3)));
                select.PositiveCommand.Execute();
                app.WaitUntil(() => drive.GetParameter("C6-02") == 3 && app.Main.ProgressDialog == null, "C6-02 written");

                rows = ShowParameter(app, settings, "o2-04");
                settings.ItemTappedCommand.Execute(rows.First(x => x.ParameterNo == "o2-04"));
                app.WaitFor("D01063");
                var hex = app.Dialog<ParameterHexadecimalEditorDialogViewModel>();
                foreach (string key in new[] { "6", "5" }) hex.InputButtonCommand.Execute(key);
                hex.PositiveCommand.Execute();
                app.WaitUntil(() => drive.GetParameter("o2-04") == 0x65 && app.Main.ProgressDialog == null, "o2-04 written");

                // Favourites G4103: the starred C1-01 with its value; its filter bar G46011.
                TapMenu(app, "FM003");
                app.WaitFor("G4103");
                var favourites = app.Content<FavoriteMonitorParameterViewModel>();
                app.WaitUntil(() => favourites.ParameterDatas1.Any(x => x.ParameterNo == "C1-01" && x.ParameterValue == "5.5 s"), "C1-01 in the favourites");
                ((ActionBarStyle)favourites.HeaderStyle).Function2Action();
                app.WaitUntil(() => app.Main.Header.GetViewModel() is FavoriteFilterBarViewModel, "favourite filter bar");
                ((FavoriteFilterBarViewModel)app.Main.Header.GetViewModel()).FilterCommand.Execute("Deceleration");
                // The filter empties the list before it refills it: wait for the filtered list ("none"), then check it.
                app.WaitUntil(() => favourites.ParameterDatas1.Any(x => x.DataType == ParameterMonitorData.MonitorDataType.Empty), "filtered list");
                Assert.DoesNotContain(favourites.ParameterDatas1, x => x.ParameterNo == "C1-01");

                // Verify G4301: the parameters that differ from their defaults.
                TapMenu(app, "FM004");
                app.WaitFor("G4301");
                var verify = app.Content<VerifyParameterListViewModel>();
                app.WaitUntil(() => verify.VerifyDatas.Any(x => x.ParameterNo == "C1-01"), "verify list");
                Assert.Equal(new[] { "C1-01=5.5 s", "C6-02=3: 8.0 kHz", "d1-01=30.00 Hz", "Q1-02=5" },
                    verify.VerifyDatas.Where(x => x.ParameterNo != null).Select(x => x.ParameterNo + "=" + x.ParameterValue));

                // Operation history G4401: the writes; C1-01's old value written back (D0108).
                TapMenu(app, "FM005");
                app.WaitFor("G4401");
                var history = app.Content<OperationHistoryViewModel>();
                app.WaitUntil(() => history.HistoryDatas.Any(x => x.ParameterNo == "C1-01"), "history rows");
                Assert.Equal(new[] { "o2-04=64->65", "C6-02=2: 5.0 kHz->3: 8.0 kHz", "C1-01=2.0 s->5.5 s" },
                    history.HistoryDatas.Where(x => x.DataType == ParameterMonitorData.MonitorDataType.HistoryData).Select(x => x.ParameterNo + "=" + x.ParameterOldValue + "->" + x.ParameterValue));
                history.ItemTappedCommand.Execute(history.HistoryDatas.First(x => x.ParameterNo == "C1-01"));
                app.WaitFor("D0108");
                app.Dialog<ParameterWriteBackDialogViewModel>().PositiveCommand.Execute();
                app.WaitUntil(() => drive.GetParameter("C1-01") == 20, "C1-01 written back");
            }
            finally
            {
                FormsPlatform.Answerer = null;
            }
            GoHome(app);
        }

        /// <summary>
        /// The drive panel's rules: without the run and frequency sources (b1-01/b1-02 = MEMOBUS) the drive is not
        /// run; while it runs, a parameter the drive takes only when stopped (E1-04) opens no editor, one it takes
        /// while running (C1-01) does.
        /// </summary>
        [Fact]
        public void RunNeedsTheSourcesAndRunningKeepsStoppedOnlyParametersClosed()
        {
            var app = ConnectOverBluetoothLe();
            var drive = InverterRegistry.Default;
            var monitor = app.Content<OperationMonitorViewModel>();
            var panel = (OperationPanelViewModel)app.Main.Panel.GetViewModel();
            FormsPlatform.Answerer = dialog => dialog.Accept ?? dialog.Cancel;
            try
            {
                app.WaitUntil(() => monitor.StatusMonitorRunReady, "ready");
                panel.Function2Command.Execute();    // forward
                app.WaitFor("D0130");
                int alerts = FormsPlatform.DialogHistory.Count;
                app.Dialog<WarningDriveDialogViewModel>().PositiveCommand.Execute();
                app.WaitUntil(() => FormsPlatform.DialogHistory.Skip(alerts).Any(x => x.Message == ResourceUtil.GetString(ResourceDefine.Strings.dialog_error_no_right_operation)), "refused");
                Assert.False(drive.Running);

                panel.Function5Command.Execute();    // take the sources, then run
                app.WaitUntil(() => monitor.StatusMonitorRunOperation == InverterEnum.SelectOperation.MemobusComm, "sources taken");
                panel.Function2Command.Execute();
                app.WaitUntil(() => drive.Running, "running");

                TapMenu(app, "FM002");
                app.WaitFor("G4102");
                var settings = app.Content<ParameterSettingViewModel>();
                app.WaitUntil(() => settings.SwipItemSource.Count > 0, "parameter pages");
                var rows = ShowParameter(app, settings, "E1-04");
                app.WaitUntil(() => !rows.First(x => x.ParameterNo == "E1-04").LineData.IsEdit(), "E1-04 locked while running");
                settings.ItemTappedCommand.Execute(rows.First(x => x.ParameterNo == "E1-04"));
                Assert.NotEqual("D01062", app.Shown.Last());
                rows = ShowParameter(app, settings, "C1-01");
                settings.ItemTappedCommand.Execute(rows.First(x => x.ParameterNo == "C1-01"));
                app.WaitFor("D01062");
                app.Dialog<ParameterDecimalEditorDialogViewModel>().NegativeCommand.Execute();
                panel.Function1Command.Execute();    // stop
                app.WaitUntil(() => !drive.Running, "stopped");
            }
            finally
            {
                FormsPlatform.Answerer = null;
            }
            GoHome(app);
        }
    }
}
