using System;
using System.IO;
using System.Linq;
using Android.Host;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.Memobus;
using DriveWizard.Droid;
using DriveWizard.Droid.Utils;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Parameter;
using DriveWizard.Utils;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Rules of the models (001/Model) that need no inverter: the backup made from E2PROM (address, value)
    /// pairs, the local backup store behind ParameterModel.
    /// </summary>
    public class ModelTests
    {
        private static readonly object StartLock = new object();
        private static bool started;

        /// <summary>InverterModel's backup steps, reached as the backup job reaches them.</summary>
        private class BackupSteps : InverterModel
        {
            public void Read(MemobusCommandInfo reply, ParameterManagerData data) => SetReadEePromData2ParameterInfo(reply, data);
            public void Edit(ParameterManagerData data) => ReadE2PromEdit(data, false);
        }

        /// <summary>The start up to the database, as the app's start does it (MainActivity, then DbApi.Setup).</summary>
        private static void StartDatabase()
        {
            lock (StartLock)
            {
                if (!started)
                {
                    AndroidHost.Setup(Path.Combine(Path.GetTempPath(), "dw-model-" + Guid.NewGuid().ToString("N")));
                    new MainActivity();
                    PreferenceUtil.setContext(Android.App.Application.Context);
                    FormsPlatform.Init(typeof(MainActivity).Assembly);
                    Assert.True(DbApi.Setup());
                    started = true;
                }
            }
        }

        [Fact]
        public void E2PromPairsBecomeTheBackupData()
        {
            // Reply to an E2PROM read of 4 words: address 0x10 holds 5, address 0x22 holds 300.
            MemobusCommandInfo reply = MemobusCommandCreator.CreateE2promReadCommandInfo(0, 4);
            Assert.True(reply.GetCommand().Decode(InverterEnum.InverterConnectType.BluetoothLE,
                new byte[] { 0x01, 0x67, 0x00, 0x64, 0x00, 0x08, 0x00, 0x10, 0x00, 0x05, 0x00, 0x22, 0x01, 0x2C }));
            var data = new ParameterManagerData();
            data.SetBackupModel(new DbBackupParameterInfoModel());

            var steps = new BackupSteps();
            steps.Read(reply, data);
            steps.Edit(data);

            Assert.Equal(300, data.GetReceiveMap()[0x22]);
            Assert.Equal("16,5,34,300", Base64Util.Decode(data.GetBackupModel().backUpData));
        }

        [Fact(Skip = "to be joined to the shared app start")]
        public void RegisteredBackupIsListedWithItsDataAndAttachments()
        {
            StartDatabase();
            var backup = new DbBackupParameterInfoModel
            {
                inverterId = "SIMDRV-2A0015",
                backupTime = "2024-01-02 03:04:05",
                backUpData = Base64Util.Encode("16,5,34,300"),
                attachedDocuments = "panel.jpg:wiring.jpg",
            };
            var data = new ParameterManagerData();
            data.SetBackupModelEditList(backup);
            var model = new ParameterModel();

            Assert.True(model.RegisteringBackup(data, "before retrofit"));

            BackupParameterItem listed = model.GetLocalBackupParameter().Single(x => x.comment == "before retrofit");
            Assert.Equal(backup.backUpData, listed.backupData);
            Assert.Equal(new[] { "panel.jpg", "wiring.jpg" }, listed.attached_documents);
        }
    }
}
