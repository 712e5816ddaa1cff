using System;
using System.Globalization;
using System.IO;
using Android.Host;
using DriveWizard.DependencyServices;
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
        /// <summary>
        /// xUnit builds a new instance for every test, so each test calls Start, which makes the
        /// host only once per run.
        /// </summary>
        public AndroidServicesTests()
        {
            AndroidHostCollection.Start();
        }

        [Fact]
        public void PreferenceKeepsValueAcrossNewInstance()
        {
            // Each Get with NewInstance makes a new object, so the address must come back from
            // stored preferences, not from the writer's field.
            DependencyService.Get<IPreference>(DependencyFetchTarget.NewInstance).PutInverterIPAddress("127.0.0.1");
            Assert.Equal("127.0.0.1", DependencyService.Get<IPreference>(DependencyFetchTarget.NewInstance).GetInverterIPAddress());
        }

        [Fact]
        public void DataReturnsTheCreateScriptAsset()
        {
            string asset = File.ReadAllText(Path.Combine(AndroidHost.AssetsFolder, "database", "create", "createTable.sql"));
            // The service must hand back the asset file's text unchanged.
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
            // This checks that the service's folder lies under the host's app-data folder.
            Assert.StartsWith(AndroidHost.AppDataFolder, path);
            Assert.Equal(new byte[] { 1, 2, 3 }, files.ReadBinaryData(path));
        }

        [Fact]
        public void LocaleAnswersEngOnAnEnglishMachine()
        {
            // Restored in finally so later tests on this thread keep their own culture.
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
