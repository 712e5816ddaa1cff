using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DriveWizard.Application;
using DriveWizard.UI.Control;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.FlickMenu.Base;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.Panel;
using Inverter;
using OxyPlot.Series;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>Jobs 8-10 (auto-tuning, traceback, setup wizard) on the simulated inverter.</summary>
    public class JobsToolsTests : IDisposable
    {
        private AppHarness app;

        /// <summary>
        /// The user leaves through the flick menu's home entry, which disconnects (the app's statics outlive the test);
        /// the next test finds a drive fresh from its data file.
        /// </summary>
        public void Dispose()
        {
            FormsPlatform.Answerer = null;
            MessagingCenter.Unsubscribe<DwLocalWkWebView, string>(this, "RendererResult");
            try
            {
                if (app != null && ApplicationInformation.GetInstance().IsInverterConnected()) GoHome();
            }
            finally
            {
                InverterRegistry.Reset();
            }
        }

        private void GoHome()
        {
            app.Main.CloseDialog();
            if (app.Main.FlickMenu == null)
            {
                var shown = app.Shown.Count;
                ((ActionBarStyle)app.Main.Content.GetViewModel().HeaderStyle).NavigationAction();    // back
                app.WaitUntil(() => app.Shown.Count > shown && app.Main.FlickMenu != null, "a screen with the flick menu");
            }
            ((FlickMenuViewModelBase)app.Main.FlickMenu.GetViewModel()).HomeTapCommand.Execute();
            app.WaitUntil(() => !ApplicationInformation.GetInstance().IsInverterConnected(), "disconnected");
        }

        private AppHarness Connect(BlePeripheral device = null) => app = ConnectAtHome(device);

        /// <summary>
        /// As a user connects: home hub -> D0101 (sign in first) -> Bluetooth LE -> G4701 tap SIMDRV_0042 (or the device
        /// given, put in reach) -> G4101.
        /// </summary>
        private static AppHarness ConnectAtHome(BlePeripheral device = null)
        {
            // The model list update offer is declined (it would open the documents); the drive's documents are downloaded when asked.
            FormsPlatform.Answerer = request =>
                request.Message == "The product information was updated. Open the documents?" ? "Cancel"
                : request.Title == "Download documents" ? "Download" : null;
            InverterRegistry.Reset();    // a drive fresh from its data file
            if (device != null) InverterRegistry.Add(device);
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
                app.TapDevice(select, device?.Name ?? "SIMDRV_0042");
                app.WaitUntil(() => app.Shown.Last() is "G4101" or "D0128" || select.IsScanning && !app.Main.IsShowProgressDialog, "connected or scanning again");
            }
            app.Dialog<InverterInformationDialogViewModel>().PositiveCommand.Execute();
            app.WaitFor("D0129");
            var id = app.Dialog<BluetoothIdInputDialogViewModel>();
            foreach (var digit in "1234") id.NumButtonCommand.Execute(digit.ToString());
            id.PositiveCommand.Execute();
            app.WaitFor("G4101");
            FormsPlatform.Answerer = null;
            return app;
        }

        /// <summary>Opens a screen of the smart-operator flick menu M0001 as a tap on its entry does.</summary>
        private static void OpenFromMenu(AppHarness app, string fragmentId)
        {
            var menu = (FlickMenuViewModelBase)app.Main.FlickMenu.GetViewModel();
            menu.MenuTapCommand.Execute(menu.FlickMenus.First(item => item.FragmentId == fragmentId));
            app.WaitFor(fragmentId);
        }

        /// <summary>Waits for the alert with this message and presses the button.</summary>
        private static void Answer(AppHarness app, string message, string button)
        {
            app.WaitUntil(() => FormsPlatform.OpenDialogs.Any(d => d.Message == message), message);
            FormsPlatform.OpenDialogs.First(d => d.Message == message).Answer(button);
        }

        /// <summary>G450101 mode 0 (motor parameter tuning) -> G450102 mode 1 (stationary 1) -> D0149 confirmed -> G4502.</summary>
        private static void OpenTuning(AppHarness app)
        {
            OpenFromMenu(app, "G450101");
            var modes = app.Content<AutoTuningSelectTuningMode1ViewModel>();
            app.WaitUntil(() => modes.ParameterDatas.Any(d => d.ParameterNo == "0"), "tuning modes of T0-00");
            modes.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, modes.ParameterDatas.First(d => d.ParameterNo == "0")));
            app.WaitFor("G450102");
            var motorModes = app.Content<AutoTuningSelectTuningMode2ViewModel>();
            app.WaitUntil(() => motorModes.ParameterDatas.Any(d => d.ParameterNo == "1"), "tuning modes of T1-01");
            motorModes.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, motorModes.ParameterDatas.First(d => d.ParameterNo == "1")));
            app.WaitFor("D0149");
            app.Dialog<WarningAutoTuningDialogViewModel>().PositiveCommand.Execute();
            app.WaitFor("G4502");
        }

        /// <summary>A motor datum typed into G4502: its row tapped once listed, D01062, the keys, written to the drive.</summary>
        private static void EnterMotorData(AppHarness app, string parameterNo, string value)
        {
            var settings = app.Content<AutoTuningSettingViewModel>();
            app.WaitUntil(() => settings.ParameterDatas.Any(d => d.ParameterNo == parameterNo && d.ParameterValue != null), parameterNo + " listed");
            settings.ItemTappedCommand.Execute(settings.ParameterDatas.First(d => d.ParameterNo == parameterNo));
            app.WaitFor("D01062");
            var editor = app.Dialog<ParameterDecimalEditorDialogViewModel>();
            foreach (char key in value) editor.InputButtonCommand.Execute(key.ToString());
            editor.PositiveCommand.Execute();
            app.WaitUntil(() => settings.ParameterDatas.Any(d => d.ParameterNo == parameterNo && d.ParameterValue?.StartsWith(value + " ") == true) && app.Main.ProgressDialog == null, parameterNo + " written");
        }

        /// <summary>G4502, the drive shown stopped: taps "auto-tuning" and agrees; the step dialog D0150 shows while the drive tunes.</summary>
        private static void StartTuning(AppHarness app)
        {
            var footer = (OperationFooterViewModel)app.Main.Footer.GetViewModel();
            var settings = app.Content<AutoTuningSettingViewModel>();
            app.WaitUntil(() => footer.IsEnabledFunction1 && settings.StatusMonitorRunStatus == InverterEnum.RunState.Stop, "auto-tuning button enabled, the drive stopped");
            FormsPlatform.PreparedAnswers.Enqueue("OK");    // "Start auto-tuning?"
            footer.Function1Command.Execute();
            app.WaitFor("D0150");
        }

        /// <summary>Tuning succeeded: G4503 lists what changed, "parameter before -> after".</summary>
        private static string[] TunedDifferences(AppHarness app)
        {
            Answer(app, "Auto-tuning is complete.", "OK");
            app.WaitFor("G4503");
            return app.Content<AutoTuningResultParamDiffrenceViewModel>().DifferenceDatas.Where(d => d.IsDifference)
                .Select(d => d.ParameterNo + " " + d.SourceValue + " -> " + d.DestinationValue).ToArray();
        }

        /// <summary>
        /// Job 8: the drive tunes (1018 start, status and progress polled, 1018 end) the motor its data describe and stores
        /// E2-xx; G4503 lists the differences. At 200 V (E1-05), 60 Hz (E1-06) and a power factor of 0.85 the motor's losses
        /// are √3·V·I·0.85 - P: 40% give the resistance, 30% the slip, I·sin φ is the no-load current. First the data as they
        /// stand (3.70 kW, 15.20 A: 775 W of losses), then 2.20 kW and 9.50 A typed in G4502 (597 W).
        /// </summary>
        [Fact]
        public void AutoTuningStoresTheConstantsOfTheEnteredMotorAndShowsTheirDifferences()
        {
            var app = Connect();
            var drive = InverterRegistry.Default;
            OpenTuning(app);
            StartTuning(app);
            Assert.Equal(new[] { "E2-02 2.90 Hz -> 3.55 Hz", "E2-03 6.00 A -> 8.01 A", "E2-05 0.771 Ohm -> 0.895 Ohm" }, TunedDifferences(app));

            ((ActionBarStyle)app.Main.Content.GetViewModel().HeaderStyle).NavigationAction();    // back to G4502
            app.WaitFor("G4502");
            EnterMotorData(app, "T1-02", "2.20");
            EnterMotorData(app, "T1-04", "9.50");
            StartTuning(app);
            Assert.Equal(new[] { "E2-02 3.55 Hz -> 4.52 Hz", "E2-03 8.01 A -> 5.00 A", "E2-05 0.895 Ohm -> 1.765 Ohm", "E2-01 15.20 A -> 9.50 A", "E2-11 3.70 kW -> 2.20 kW" },
                TunedDifferences(app));
            Assert.Equal(new[] { 950, 452, 500, 1765, 220 }, new[] { "E2-01", "E2-02", "E2-03", "E2-05", "E2-11" }.Select(drive.GetStoredParameter));
        }

        /// <summary>Cancel in the step dialog D0150: 1018 = 2 is sent, the drive keeps its motor constants and no result shows.</summary>
        [Fact]
        public void AutoTuningCancelledInTheStepDialogKeepsTheMotorConstants()
        {
            var app = Connect();
            OpenTuning(app);
            StartTuning(app);
            var step = app.Dialog<AutoTuningStepDialogViewModel>();
            app.WaitUntil(() => step.ProgressValue > 0, "tuning in progress");
            step.NegativeCommand.Execute();
            Answer(app, "Auto-tuning was cancelled.", "OK");

            var drive = InverterRegistry.Default;
            Assert.Equal(new[] { 290, 600, 771 }, new[] { "E2-02", "E2-03", "E2-05" }.Select(drive.GetParameter));
            Assert.DoesNotContain("G4503", app.Shown);
        }

        /// <summary>
        /// G450102: the motor selection (M0008, D0107 for T1-00) opened and cancelled; the mode tapped next goes to T1-01, T1-00
        /// keeps motor 1. The drive offers a third motor that the documents do not name: it is listed unnamed.
        /// </summary>
        [Fact]
        public void TuningModeTappedAfterACancelledMotorSelectionIsWrittenToTheModeParameter()
        {
            string dataFile = Path.Combine(Path.GetTempPath(), "dw-sim-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(dataFile, File.ReadAllText(SimulatedInverter.DefaultDataFile)
                .Replace("<opt v=\"2\" name=\"Motor 2\"/>", "<opt v=\"2\" name=\"Motor 2\"/><opt v=\"3\" name=\"Motor 3\"/>"));
            var device = new BlePeripheral(SimulatedInverter.Load(dataFile), "SIMDRV_0043");
            File.Delete(dataFile);    // read once, at Load
            var app = Connect(device);
            var drive = InverterRegistry.Devices.Last().Inverter;
            OpenFromMenu(app, "G450101");
            var modes = app.Content<AutoTuningSelectTuningMode1ViewModel>();
            app.WaitUntil(() => modes.ParameterDatas.Any(d => d.ParameterNo == "0"), "tuning modes of T0-00");
            modes.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, modes.ParameterDatas.First(d => d.ParameterNo == "0")));
            app.WaitFor("G450102");
            var motorModes = app.Content<AutoTuningSelectTuningMode2ViewModel>();
            app.WaitUntil(() => motorModes.ParameterDatas.Any(d => d.ParameterNo == "2"), "tuning modes of T1-01");
            motorModes.ContextMenuStyle.First(m => m.Id == "M0008").Action();
            app.WaitFor("D0107");
            Assert.Equal(new[] { "1: Motor 1", "2: Motor 2", "3: ********" },
                app.Dialog<ParameterSelectEditorDialogViewModel>().ParameterSelectDatas.Select(d => d.ParameterData.GetDisplayValue()));
            app.Dialog<ParameterSelectEditorDialogViewModel>().NegativeCommand.Execute();
            app.WaitUntil(() => app.Main.Dialog == null, "motor selection closed");
            motorModes.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, motorModes.ParameterDatas.First(d => d.ParameterNo == "2")));
            app.WaitFor("D0149");
            app.Dialog<WarningAutoTuningDialogViewModel>().PositiveCommand.Execute();
            app.WaitFor("G4502");
            Assert.Equal(new[] { 1, 2 }, new[] { "T1-00", "T1-01" }.Select(drive.GetParameter));
        }

        /// <summary>G4801 (from the flick menu) -> "add trace target" -> G4802 taps the monitor -> back on G4801: the traceback screen with one target.</summary>
        private static TracebackViewModel TraceMonitor(AppHarness app, string monitorNo)
        {
            OpenFromMenu(app, "G4801");
            var trace = app.Content<TracebackViewModel>();
            app.WaitUntil(() => trace.ContextMenuStyle.First(m => m.Id == "M0041").IsEnabledMenu, "traceback ready");
            FormsPlatform.PreparedAnswers.Enqueue("Add a trace target");
            trace.TraceSettingCommand.Execute();
            app.WaitFor("G4802");
            var targets = app.Content<TracebackSelectTargetViewModel>();
            app.WaitUntil(() => targets.SwipItemSource.Any(page => page.ParameterDatas.Any(d => d.ParameterNo == monitorNo)), "monitors");
            targets.ItemTappedCommand.Execute(targets.SwipItemSource.SelectMany(page => page.ParameterDatas).First(d => d.ParameterNo == monitorNo));
            app.WaitFor("G4801");
            return trace;
        }

        /// <summary>Start (D0146 accepted) until the trace runs.</summary>
        private static void StartTrace(AppHarness app, TracebackViewModel trace, Func<bool> whileRunning, string what)
        {
            trace.TraceStartCommand.Execute();
            app.WaitFor("D0146");
            app.Dialog<TracebackSettingDialogViewModel>().PositiveCommand.Execute();
            app.WaitUntil(() => trace.TraceOperationStatus == TracebackEnum.TraceOperationStatus.Start && whileRunning(), what);
        }

        /// <summary>The trace has ended: the export is offered.</summary>
        private static void WaitTraceEnded(AppHarness app, TracebackViewModel trace, string what) =>
            app.WaitUntil(() => trace.ContextMenuStyle.First(m => m.Id == "M0044").IsEnabledMenu, what);

        /// <summary>Job 9: U1-03 is traced and plotted (the PlotView lays the model out), stopped, and exported as CSV to TraceExport.</summary>
        [Fact]
        public void TracebackPlotsTheOutputCurrentAndExportsItAsCsv()
        {
            var app = Connect();
            var trace = TraceMonitor(app, "U1-03");
            var channel = trace.TraceCollection.First(t => t.IsTargetTrace());
            Func<int> points = () => ((LineSeries)channel.PlotModel.Series[0]).Points.Count;
            StartTrace(app, trace, () => points() >= 50, "50 points plotted");
            trace.TraceStopCommand.Execute();
            WaitTraceEnded(app, trace, "stopped, export offered");
            Assert.Equal(0, InverterRegistry.Default.GetRegister(InverterRegistry.Default.GetFixedIdRegister(573)));    // 502 = 1 sent: idle
            Assert.True(channel.PlotModel.PlotArea.Width > 0);

            // Zoomed into the time axis, the scale reset (M0043) draws the whole trace across the plot again.
            var time = channel.GetXAxis();
            double start = time.ActualMinimum, end = time.ActualMaximum;
            Func<double[]> drawnAt = () => new[] { time.Transform(start), time.Transform(end) };
            double[] whole = drawnAt();
            time.Zoom(start, (start + end) / 2);
            channel.PlotModel.InvalidatePlot(false);
            Assert.NotEqual(whole, drawnAt());
            trace.ContextMenuStyle.First(m => m.Id == "M0043").Action();
            Assert.Equal(whole, drawnAt());

            trace.ContextMenuStyle.First(m => m.Id == "M0044").Action();
            var folder = Path.Combine(app.DataFolder, "files", "TraceExport");
            app.WaitUntil(() => Directory.Exists(folder) && Directory.GetFiles(folder, "*.csv").Length == 1, "CSV in TraceExport");
            var lines = File.ReadAllLines(Directory.GetFiles(folder, "*.csv")[0]);
            var data = lines.SkipWhile(line => !line.StartsWith("Time,")).ToList();
            Assert.Equal("Time,1Ch : U1-03 Output Current (A)", data[0]);
            Assert.Equal(points(), data.Count - 1);
        }

        /// <summary>The CSV export on a phone set to German (decimal comma): every trace row is "time,value" with dot decimals, times 3 places.</summary>
        [Fact]
        public void TracebackCsvOnACommaDecimalPhoneKeepsOneColumnPerValue()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var app = Connect();
                var trace = TraceMonitor(app, "U1-03");
                var channel = trace.TraceCollection.First(t => t.IsTargetTrace());
                StartTrace(app, trace, () => ((LineSeries)channel.PlotModel.Series[0]).Points.Count >= 20, "20 points plotted");
                trace.TraceStopCommand.Execute();
                WaitTraceEnded(app, trace, "stopped, export offered");
                trace.ContextMenuStyle.First(m => m.Id == "M0044").Action();
                var folder = Path.Combine(app.DataFolder, "files", "TraceExport");
                app.WaitUntil(() => Directory.Exists(folder) && Directory.GetFiles(folder, "*.csv").Length == 1, "CSV in TraceExport");
                var rows = File.ReadAllLines(Directory.GetFiles(folder, "*.csv")[0]).SkipWhile(line => !line.StartsWith("Time,")).Skip(1).ToList();
                Assert.NotEmpty(rows);
                Assert.All(rows, row => Assert.Matches(@"^\d+\.\d{3},-?\d+(\.\d+)?$", row));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// A one-shot trace of U1-02 with a level-up trigger at 55.00 Hz (D0144, its level typed in D0147) and 3500 samples
        /// before it (D0148): it waits, plotting nothing, while the motor stands; run to 60 Hz from the panel, the drive
        /// passes 55 Hz, and once the ring is full after the trigger the trace ends by itself, 55 Hz reached right after
        /// the samples before the trigger.
        /// </summary>
        [Fact]
        public void TracebackLevelTriggerFiresWhenTheDrivePassesItAndTheOneShotEndsByItself()
        {
            var app = Connect();
            var drive = InverterRegistry.Default;
            var panel = (OperationPanelViewModel)app.Main.Panel.GetViewModel();
            FormsPlatform.Answerer = dialog => dialog.Accept ?? dialog.Cancel;
            app.TakeSourcesAndSetReference("60.00");

            var trace = TraceMonitor(app, "U1-02");
            var channel = trace.TraceCollection.First(t => t.IsTargetTrace());
            FormsPlatform.PreparedAnswers.Enqueue("Set a trigger");
            channel.TraceSettingCommand.Execute();
            app.WaitFor("D0144");
            var trigger = app.Dialog<TracebackTriggerSettingDialogViewModel>();
            trigger.TriggerType = "Above level";
            trigger.TriggerLevelTappedCommand.Execute();
            app.WaitFor("D0147");
            foreach (char key in "55.00") ((TracebackTriggerLevelDialogViewModel)app.Main.SubDialog.GetViewModel()).InputButtonCommand.Execute(key.ToString());
            app.Main.SubDialog.GetViewModel().PositiveCommand.Execute();
            app.WaitUntil(() => trigger.DisplayTriggerLevel == "55.00", "level 55.00");
            trigger.PreTriggerTappedCommand.Execute();
            app.WaitFor("D0148");
            foreach (char key in "3500") ((TracebackValueDialogViewModel)app.Main.SubDialog.GetViewModel()).InputButtonCommand.Execute(key.ToString());
            app.Main.SubDialog.GetViewModel().PositiveCommand.Execute();
            app.WaitUntil(() => trigger.DisplayPriTrigger == "3500", "3500 before the trigger");
            trigger.PositiveCommand.Execute();
            app.WaitUntil(() => channel.IsTrigger, "trigger set");

            var waited = DateTime.Now;
            StartTrace(app, trace, () => trace.TraceStatus == TracebackEnum.TraceStatus.WaitTrigger && drive.GetRegister(drive.GetFixedIdRegister(573)) == 3
                && DateTime.Now - waited > TimeSpan.FromSeconds(2), "waiting for the trigger");
            Func<List<OxyPlot.DataPoint>> points = () => ((LineSeries)channel.PlotModel.Series[0]).Points;
            Assert.Empty(points());
            panel.Function2Command.Execute();    // forward
            WaitTraceEnded(app, trace, "the trace ended by itself");
            Assert.Equal(TracebackEnum.TraceStatus.Complete, trace.TraceStatus);
            Assert.Equal(3500, points().FindIndex(p => p.Y >= 55));
        }

        /// <summary>G4001 (from the flick menu) lists the drive's built-in setup (003 Assets, setup.xml); a tap opens its page on G4000.</summary>
        private SetupWizardViewModel OpenSetupWizard(AppHarness app)
        {
            OpenFromMenu(app, "G4001");
            var select = app.Content<SetupWizardHtmlSelectViewModel>();
            app.WaitUntil(() => select.HtmlDataList.Any(), "setup list");
            var setup = Assert.Single(select.HtmlDataList);
            Assert.Equal("Basic Setup", setup.HtmlName);
            select.HtmlItemTappedCommand.Execute(new ItemTappedEventArgs(null, setup));
            app.WaitFor("G4000");
            // What the page gets back: the scripts the web view's renderer would run in it.
            MessagingCenter.Subscribe<DwLocalWkWebView, string>(this, "RendererResult", (sender, script) => pageResults.Add(script));
            return app.Content<SetupWizardViewModel>();
        }

        private readonly List<string> pageResults = new List<string>();

        /// <summary>What the web view does when the page navigates to a request (a link, relative to the page): the renderer hands it to UrlAction.</summary>
        private void Navigate(AppHarness app, SetupWizardViewModel wizard, string request, bool answered = true)
        {
            string page = ((UrlWebViewSource)wizard.DwLocalWkWebView.Source).Url;
            int answers = pageResults.Count;
            wizard.DwLocalWkWebView.UrlAction(page.Substring(0, page.LastIndexOf('/') + 1) + request);
            if (answered) app.WaitUntil(() => pageResults.Count > answers, request);
        }

        /// <summary>
        /// Job 10: the built-in setup page for the drive, followed link by link as the user taps them: its requests read and write
        /// b1-01 (new register) and b1-02 (old register 0x0181), C1-01 through the edit dialog D01062, and "finish" returns to G4001.
        /// </summary>
        [Fact]
        public void SetupWizardPageReadsAndWritesTheDriveThroughItsRequests()
        {
            var app = Connect();
            var wizard = OpenSetupWizard(app);
            string html;
            using (var reader = new StreamReader(Android.App.Application.Context.Assets.Open(
                ((UrlWebViewSource)wizard.DwLocalWkWebView.Source).Url.Substring("file:///android_asset/".Length))))
                html = reader.ReadToEnd();
            var links = Regex.Matches(html, "href=\"([^\"]+)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            foreach (var link in links.Take(4)) Navigate(app, wizard, link);
            Navigate(app, wizard, links[4], answered: false);    // C1-01 without a value: the edit dialog
            app.WaitFor("D01062");
            var editor = app.Dialog<ParameterDecimalEditorDialogViewModel>();
            editor.InputButtonCommand.Execute("5");
            editor.PositiveCommand.Execute();
            app.WaitUntil(() => pageResults.Count == 5, "C1-01 written");
            Assert.Equal(new[]
            {
                "javascript:result_new_get_value(\"SUCCESS\",\"b1-01\",\"1\",\"1: Analog Input\",\"\");",
                "javascript:result_new_set_value(\"SUCCESS\",\"b1-01\",\"0\",\"0: Keypad\",\"\");",
                "javascript:result_old_get_value(\"SUCCESS\",\"0x0181\",\"1\");",
                "javascript:result_old_set_value(\"SUCCESS\",\"0x0181\",\"0\");",
                "javascript:result_new_set_value(\"SUCCESS\",\"C1-01\",\"50\",\"5.0\",\"s\");",
            }, pageResults);
            var drive = InverterRegistry.Default;
            Assert.Equal(new[] { 0, 0, 50 }, new[] { "b1-01", "b1-02", "C1-01" }.Select(drive.GetParameter));

            Assert.Equal("end_setupwizard", links.Last());
            Navigate(app, wizard, links.Last(), answered: false);
            app.WaitFor("G4001");
        }

        /// <summary>
        /// Page requests that write beyond a parameter's maximum, through a new register (E1-01, max 255) and through the old
        /// register of b1-02 (0x0181, max 3, whose Enter after the refused write succeeds): the drive refuses each and keeps its
        /// value, the app shows its write error and the page gets FAILURE.
        /// </summary>
        [Fact]
        public void SetupWizardWriteOutOfRangeLeavesTheDriveValue()
        {
            var app = Connect();
            var wizard = OpenSetupWizard(app);
            Navigate(app, wizard, "new_set_value?paramno=E1-01&value=300", answered: false);
            Answer(app, "Could not write the parameter to the drive.", "OK");
            app.WaitUntil(() => pageResults.Count == 1, "E1-01 refused");
            Navigate(app, wizard, "old_set_value?regno=0x0181&value=9", answered: false);
            Answer(app, "Could not write the parameter to the drive.", "OK");
            app.WaitUntil(() => pageResults.Count == 2, "0x0181 refused");
            Assert.Equal(new[]
            {
                "javascript:result_new_set_value(\"FAILURE\",\"E1-01\",\"\",\"\",\"V\");",
                "javascript:result_old_set_value(\"FAILURE\",\"0x0181\",\"9\");",
            }, pageResults);
            Assert.Equal(200, InverterRegistry.Default.GetParameter("E1-01"));
            Assert.Equal(1, InverterRegistry.Default.GetParameter("b1-02"));
        }
    }
}
