/*
 * Starts the shared Android host, resolves the Android head's platform services through
 * DependencyService and checks them: preferences that outlive an instance, Bluetooth LE scans that
 * stop and stay stopped, a write that fails once the link is down, the create-script asset, file
 * work under the app folder, and the locale answer. The Bluetooth tests each fetch their own
 * adapter with NewInstance, so no handler or scan state carries over from another test.
 * AndroidHost.BluetoothEnabled is static and shared by all tests; the test that turns it off turns
 * it back on in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Host;
using DriveWizard.DependencyServices;
using DriveWizard.DependencyServices.BluetoothLE;
using Inverter;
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
            // xUnit builds a new instance of the class for each test, so the host is started
            // before every test body.
            AndroidHostCollection.Start();
        }

        [Fact]
        public void PreferenceKeepsValueAcrossNewInstance()
        {
            // Both calls ask for a new instance, so the value read back must come from storage and
            // not from the object that wrote it.
            DependencyService.Get<IPreference>(DependencyFetchTarget.NewInstance).PutInverterIPAddress("127.0.0.1");
            Assert.Equal("127.0.0.1", DependencyService.Get<IPreference>(DependencyFetchTarget.NewInstance).GetInverterIPAddress());
        }

        [Fact]
        public void BluetoothScanStoppedWhileItWaitsToRestartStaysStopped()
        {
            var adapter = DependencyService.Get<IAdapter>(DependencyFetchTarget.NewInstance);
            int found = 0;
            // The counter is bumped with Interlocked because the handler and the SpinUntil poll
            // may run on different threads.
            adapter.DeviceDiscovered += (s, e) => Interlocked.Increment(ref found);
            adapter.StartScanningForDevices();
            Assert.True(SpinWait.SpinUntil(() => found > 0, 5000));
            adapter.StopScanningForDevices();
            Assert.True(SpinWait.SpinUntil(() => !adapter.IsScanning, 1000));
            adapter.StartScanningForDevices();    // within 1.5 s of the stop: the scan waits to start
            adapter.StopScanningForDevices();
            Assert.True(SpinWait.SpinUntil(() => !adapter.IsScanning, 1000));
            // The count is cleared only after the second stop, so anything counted from here on
            // comes from a scan that should not be running.
            found = 0;
            // Two seconds is longer than the 1.5 s wait before a restart, so a pending restart
            // that was not cancelled would have begun by now.
            Thread.Sleep(2000);
            Assert.False(adapter.IsScanning);
            Assert.Equal(0, found);
        }

        [Fact]
        public void BluetoothScanWithBluetoothOffEndsAtOnce()
        {
            var adapter = DependencyService.Get<IAdapter>(DependencyFetchTarget.NewInstance);
            int stopped = 0;
            adapter.DeviceScanStop += (s, e) => Interlocked.Increment(ref stopped);
            // With Bluetooth off, a start should end on its own with a single DeviceScanStop,
            // which the wait below counts.
            AndroidHost.BluetoothEnabled = false;
            try
            {
                adapter.StartScanningForDevices();
                Assert.True(SpinWait.SpinUntil(() => stopped == 1, 3000));
                Assert.False(adapter.IsScanning);
            }
            finally
            {
                // Stops any scan left over and switches Bluetooth back on, even when an assertion
                // fails.
                adapter.StopScanningForDevices();
                AndroidHost.BluetoothEnabled = true;
            }
        }

        [Fact]
        public void BluetoothWriteTheDeviceDoesNotConfirmThrows()
        {
            var adapter = DependencyService.Get<IAdapter>(DependencyFetchTarget.NewInstance);
            // The first registered device is the one to connect to; its address is compared with
            // each discovered device's Id.
            string address = InverterRegistry.Devices[0].Address;
            IDevice found = null, connected = null;
            adapter.DeviceDiscovered += (s, e) => { if (e.Device.Id == address) found = e.Device; };
            adapter.DeviceConnected += (s, e) => connected = e.Device;
            adapter.StartScanningForDevices();
            Assert.True(SpinWait.SpinUntil(() => found != null, 5000));
            Thread.Sleep(500);    // listed for connecting a moment after it is reported
            adapter.StopScanningForDevices();
            adapter.ConnectToDevice(found);
            Assert.True(SpinWait.SpinUntil(() => connected != null, 5000));
            // Single throws if the first service has no characteristic with this UUID or has more
            // than one.
            var write = connected.Services[0].Characteristics.Single(c => c.Uuid == BlePeripheral.WriteCharacteristicUuid);
            write.Write(new byte[] { 0x01 });    // confirmed
            adapter.DisconnectDevice(connected);
            Thread.Sleep(500);    // the link is down: no write is confirmed any more
            Assert.Throws<IOException>(() => write.Write(new byte[] { 0x01 }));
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
            // The path is built from GetAppFileDirPath, so it has to lie under the host's app data
            // folder.
            Assert.StartsWith(AndroidHost.AppDataFolder, path);
            Assert.Equal(new byte[] { 1, 2, 3 }, files.ReadBinaryData(path));

            // A tree copies with its subfolders: same-named files in two of them both arrive.
            Assert.True(files.CreateDirectory(Path.Combine(dir, "sub")));
            Assert.True(files.WriteAllBytes(Path.Combine(dir, "sub", "data.bin"), new byte[] { 4 }));
            string copy = Path.Combine(files.GetAppFileDirPath(), "test-copy");
            Assert.True(files.CopyDirectory(dir, copy));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(copy, "data.bin")));
            Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(Path.Combine(copy, "sub", "data.bin")));
        }

        [Fact]
        public void LocaleAnswersEngOnAnEnglishMachine()
        {
            var saved = CultureInfo.CurrentUICulture;
            // The UI culture is switched to en-US so that the answer "eng" does not depend on the
            // machine's own culture; the finally block puts it back.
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
