using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Android.Views;
using Cloud;
using DriveWizard.Application;
using DriveWizard.DependencyServices;
using DriveWizard.Example;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator;
using Inverter;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

// Xamarin.Forms, the stand-ins and the app keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DriveWizard.Tests
{
    /// <summary>
    /// The app as a user drives it: started as example/ starts it (Start.Run), from a fresh app data folder,
    /// and moved on by executing the commands that the screens bind.
    /// </summary>
    public class AppHarness
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
        private static CloudServer cloud;

        public List<string> Shown { get; } = new List<string>();
        public App App { get; private set; }
        public MainPageViewModelBase Main { get; private set; }
        public string DataFolder { get; private set; }

        /// <summary>The cloud stand-in of this test run, reached as the app's test-URL mode and http_proxy reach it.</summary>
        public static CloudServer Cloud
        {
            get
            {
                if (cloud == null)
                {
                    cloud = CloudServer.Start();
                    HttpClient.DefaultProxy = new WebProxy(cloud.ProxyUrl);
                }
                return cloud;
            }
        }

        /// <summary>
        /// A first start: the terms dialog D0501 is showing (or a later start on the data folder given;
        /// file: opened with the app, see Start.Run).
        /// </summary>
        public static AppHarness Start(bool useCloud = false, string dataFolder = null, string file = null)
        {
            // A new start is a new process: nothing left by a test before.
            while (FormsPlatform.PreparedAnswers.TryDequeue(out _)) { }
            ApplicationInformation.GetInstance().SetRunningImportData(false);
            ApplicationInformation.GetInstance().SetRunningDwfwProcess(false);
            var harness = new AppHarness { DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "dw-test-" + Guid.NewGuid().ToString("N")) };
            if (useCloud)
            {
                _ = Cloud;
            }
            harness.App = DriveWizard.Example.Start.Run(harness.DataFolder, harness.Shown.Add, file);
            harness.Main = DriveWizard.Example.Start.MainPageViewModel(harness.App);
            if (useCloud)
            {
                // The debug preferences that switch the app to its test hosts (read when the home hub opens).
                var preference = DependencyService.Get<IPreference>();
                preference.PutDebugModeKey(true);
                preference.PutDebugTestUrlKey(true);
            }
            return harness;
        }

        /// <summary>
        /// Terms agreed, tutorial paged through, going on without signing in: the home hub G0401 (or the screen
        /// <paramref name="endsAt"/> it moves on to, e.g. for a file opened with the app: see Start.Run).
        /// </summary>
        public static AppHarness StartAtHome(bool useCloud = false, string file = null, string endsAt = "G0401")
        {
            var harness = Start(useCloud, file: file);
            harness.WaitFor("D0501");
            harness.Main.Dialog.GetViewModel().PositiveCommand.Execute();    // closes with "1": agreed
            harness.WaitFor("G0201");
            var tutorial = harness.Content<TutorialViewModel>();
            for (int page = 0; page < tutorial.ItemsSource.Count; page++) tutorial.NextPageCommand.Execute();
            harness.WaitFor("G0301");
            harness.Content<LoginViewModel>().NonLoginCommand.Execute();
            harness.WaitFor(endsAt);
            return harness;
        }

        /// <summary>
        /// A file another app left outside the app's folder (a download, a mail attachment), for opening with the
        /// app: its path.
        /// </summary>
        public static string Download(string fileName, byte[] content)
        {
            string folder = Path.Combine(Path.GetTempPath(), "dw-download-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, fileName), content);
            return Path.Combine(folder, fileName);
        }

        /// <summary>The phone's Back key, as Android hands it to the activity.</summary>
        public void Back() => DriveWizard.Example.Start.Activity.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));

        /// <summary>
        /// The drive panel P0001 on the monitor G4101 takes the run and frequency sources (D0130 agreed: b1-01/b1-02 =
        /// MEMOBUS) and sets the frequency reference typed in D01062, e.g. "40.00" (the drive holds hundredths of a hertz).
        /// </summary>
        public void TakeSourcesAndSetReference(string reference)
        {
            var drive = InverterRegistry.Default;
            var panel = (OperationPanelViewModel)Main.Panel.GetViewModel();
            panel.Function5Command.Execute();
            WaitFor("D0130");
            Dialog<WarningDriveDialogViewModel>().PositiveCommand.Execute();
            WaitUntil(() => Content<OperationMonitorViewModel>().StatusMonitorRunOperation == InverterEnum.SelectOperation.MemobusComm, "sources taken");
            panel.Function4Command.Execute();
            WaitFor("D01062");
            var editor = Dialog<ParameterDecimalEditorDialogViewModel>();
            foreach (char key in reference) editor.InputButtonCommand.Execute(key.ToString());
            editor.PositiveCommand.Execute();
            int hundredths = (int)(decimal.Parse(reference, CultureInfo.InvariantCulture) * 100);
            WaitUntil(() => drive.GetRegister(drive.GetFixedIdRegister(1202)) == hundredths, "reference written");
        }

        /// <summary>Pumps the main loop until the screen (fragment or dialog id) is the last one shown.</summary>
        public void WaitFor(string id) =>
            Assert.True(FormsPlatform.RunUntil(() => Shown.LastOrDefault() == id, Timeout), "waited for " + id + ", shown: " + string.Join(" ", Shown));

        /// <summary>Pumps the main loop until the condition holds.</summary>
        public void WaitUntil(Func<bool> condition, string what) =>
            Assert.True(FormsPlatform.RunUntil(condition, Timeout), "waited for " + what + ", shown: " + string.Join(" ", Shown));

        /// <summary>
        /// Taps the device on the Bluetooth LE selection G4701 once it is listed. The scan records a device for connecting a moment
        /// after it lists it (Adapter_Android's scan callback): the tap comes after that, as a user's does.
        /// </summary>
        public void TapDevice(BluetoothLeSelectionViewModel selection, string name)
        {
            WaitUntil(() => selection.Devices.Any(x => x.DeviceName == name), name + " listed");
            FormsPlatform.RunUntil(() => false, TimeSpan.FromMilliseconds(500));
            selection.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, selection.Devices.First(x => x.DeviceName == name)));
        }

        /// <summary>The view model of the content screen showing now.</summary>
        public T Content<T>() where T : class => (T)(object)Main.Content.GetViewModel();

        /// <summary>The view model of the dialog showing now.</summary>
        public T Dialog<T>() where T : class => (T)(object)Main.Dialog.GetViewModel();
    }
}
