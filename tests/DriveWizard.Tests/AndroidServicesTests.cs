using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Android.Host;
using DriveWizard.DependencyServices;
using DriveWizard.DependencyServices.BluetoothLE;
using Xamarin.Forms;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// The Android head's platform services, resolved through DependencyService as the app resolves them.
    /// </summary>
    [Collection(AndroidHostCollection.Name)]
    public class AndroidServicesTests
    {
        public AndroidServicesTests()
        {
            AndroidHostCollection.Start();
        }

        [Fact]
        public void PreferenceKeepsValueAcrossNewInstance()
        {
            DependencyService.Get<IPreference>(DependencyFetchTarget.NewInstance).PutInverterIPAddress("127.0.0.1");
            Assert.Equal("127.0.0.1", DependencyService.Get<IPreference>(DependencyFetchTarget.NewInstance).GetInverterIPAddress());
        }

        [Fact]
        public void BluetoothScanStoppedWhileItWaitsToRestartStaysStopped()
        {
            var adapter = DependencyService.Get<IAdapter>(DependencyFetchTarget.NewInstance);
            int found = 0;
            adapter.DeviceDiscovered += (s, e) => Interlocked.Increment(ref found);
            adapter.StartScanningForDevices();
            Assert.True(SpinWait.SpinUntil(() => found > 0, 5000));
            adapter.StopScanningForDevices();
            Assert.True(SpinWait.SpinUntil(() => !adapter.IsScanning, 1000));
            adapter.StartScanningForDevices();    // within 1.5 s of the stop: the scan waits to start
            adapter.StopScanningForDevices();
            Assert.True(SpinWait.SpinUntil(() => !adapter.IsScanning, 1000));
            found = 0;
            Thread.Sleep(2000);
            Assert.False(adapter.IsScanning);
            Assert.Equal(0, found);
        }

        [Fact]
        public void DataReturnsTheCreateScriptAsset()
        {
            string asset = File.ReadAllText(Path.Combine(AndroidHost.AssetsFolder, "database", "create", "createTable.sql"));
            Assert.Equal(asset, DependencyService.Get<IData>().GetCreateScript());
        }

        [Fact]
        public void FileControlWritesAndReadsUnderTheAppFolder()
        {
            var files = DependencyService.Get<IFileControl>();
            string dir = Path.Combine(files.GetAppFileDirPath(), "test");
            Assert.True(files.CreateDirectory(dir));
            string path = Path.Combine(dir, "data.bin");
            Assert.True(files.WriteAllBytes(path, new byte[] { 1, 2, 3 }));
            Assert.StartsWith(AndroidHost.AppDataFolder, path);
            Assert.Equal(new byte[] { 1, 2, 3 }, files.ReadBinaryData(path));
        }

        [Fact]
        public void LocaleAnswersEngOnAnEnglishMachine()
        {
            var saved = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            try
            {
                var locale = DependencyService.Get<ILocale>();
                Assert.Equal("eng", locale.GetLanguageSetting());
                Assert.Equal("eng", locale.GetCurrentStringFolder());
            }
            finally
            {
                CultureInfo.CurrentUICulture = saved;
            }
        }
    }
}
