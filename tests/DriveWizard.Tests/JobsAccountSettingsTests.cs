using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.DependencyServices;
using DriveWizard.UI;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.Settings;
using DriveWizard.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using Strings = DriveWizard.Application.ResourceDefine.Strings;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Jobs 1 (second start), 2 (log in / log out), 15 (settings, product info, policy, version, licence,
    /// imports, admin/debug) and 16 (web access, help), driven from the app's start.
    /// </summary>
    [Collection(AppStartCollection.Name)]
    public class JobsAccountSettingsTests
    {
        private const string Account = "tester@example.com";
        private const string Password = "drive-test-1";

        /// <summary>Terms agreed and tutorial paged through: the login screen G0301.</summary>
        private static AppHarness StartAtLogin(bool useCloud)
        {
            var app = AppHarness.Start(useCloud);
            app.WaitFor("D0501");
            app.Main.Dialog.GetViewModel().PositiveCommand.Execute();
            app.WaitFor("G0201");
            var tutorial = app.Content<TutorialViewModel>();
            for (int page = 0; page < tutorial.ItemsSource.Count; page++) tutorial.NextPageCommand.Execute();
            app.WaitFor("G0301");
            return app;
        }

        /// <summary>Fills the login dialog D0112 and taps its login button.</summary>
        private static void EnterLogin(AppHarness app, string account, string password)
        {
            app.WaitFor("D0112");
            var dialog = app.Dialog<LoginDialogViewModel>();
            dialog.Account = account;
            dialog.Password = password;
            dialog.PositiveCommand.Execute();
        }

        /// <summary>Taps the home hub's menu entry with the given id.</summary>
        private static void TapHome(AppHarness app, string id)
        {
            var home = app.Content<AppHomeViewModel>();
            home.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, home.Menus.Single(m => m.Id == id)));
        }

        /// <summary>The account the login dialog takes as "debug mode on".</summary>
        private static readonly string DebugAccount = (string)typeof(DriveWizard.Base.FragmentViewModelBase)
            .GetField("DebugModeOnAccount", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>Presses a button of the alert showing the given message (string keys).</summary>
        private static void Answer(AppHarness app, string message, string button)
        {
            DialogRequest alert = null;
            app.WaitUntil(() => (alert = FormsPlatform.OpenDialogs.LastOrDefault(d => d.Message == ResourceUtil.GetString(message))) != null, message);
            alert.Answer(ResourceUtil.GetString(button));
        }

        private static string[] MenuIds(AppHarness app) => app.Content<AppHomeViewModel>().Menus.Select(m => m.Id).ToArray();

        /// <summary>Taps the settings row with the given SettingId on G0501.</summary>
        private static void TapSetting(AppHarness app, int settingId)
        {
            var settings = app.Content<SettingsViewModel>();
            settings.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, settings.SettingsList.Single(l => l.SettingId == settingId)));
        }

        private static string Ticket => DependencyService.Get<IPreference>().GetTicket();

        /// <summary>
        /// Job 2: log in on the login screen (the stand-in's service URL and model list come with it),
        /// log out on the home hub, log in again there; the next start goes straight to the home hub.
        /// </summary>
        [Fact]
        public void LogInOnTheLoginScreenThenLogOutAndInOnTheHomeHub()
        {
            var app = StartAtLogin(useCloud: true);
            // The debug account turns on debug mode: the app then uses its test hosts (the stand-in).
            // (Off first, as the start left it, so that the switch can be waited for.)
            DependencyService.Get<IPreference>().PutDebugModeKey(false);
            app.Content<LoginViewModel>().LoginCommand.Execute();
            EnterLogin(app, DebugAccount, "");
            app.WaitUntil(() => DebugUtil.IsDebugMode(), "debug mode");
            app.Content<LoginViewModel>().LoginCommand.Execute();
            EnterLogin(app, Account, Password);
            app.WaitFor("G0401");
            Assert.False(string.IsNullOrEmpty(Ticket));
            Assert.Equal("http://" + Cloud.CloudService.DriveHost + "/drive/v1", DependencyService.Get<IPreference>().GetServiceUrl());
            Assert.Equal("5S70", Assert.Single(ApplicationInformation.GetInstance().GetInverterList().InverterList).InverterId);
            // The first login offers to update the documents of the new model list: not now.
            Answer(app, Strings.notification_item_update, Strings.dialog_button_cancel);
            // The operation history upload hands back the service's answer.
            FileControlUtil.SaveOperationHistoryLog("OperationHistory.log", "time:2024-01-02 03:04:05\tdivision:test\tvalue:1\n");
            var upload = new DriveWizard.Component.IO.WebControl.WebControl().UploadOperationHistory();
            app.WaitUntil(() => upload.IsCompleted, "history uploaded");
            Assert.Equal("000", upload.Result.result);

            TapHome(app, "D0113");
            Answer(app, Strings.dialog_logout_guidemessage, Strings.dialog_button_logout);
            app.WaitUntil(() => string.IsNullOrEmpty(Ticket) && MenuIds(app).Contains("D0112"), "logged out");

            TapHome(app, "D0112");
            EnterLogin(app, Account, Password);
            app.WaitUntil(() => !string.IsNullOrEmpty(Ticket) && MenuIds(app).Contains("D0113"), "logged in again");
            Answer(app, Strings.notification_item_update, Strings.dialog_button_cancel);

            // Job 1's later start: terms agreed, tutorial seen, logged in once: straight to the home hub.
            var again = AppHarness.Start(dataFolder: app.DataFolder);
            again.WaitFor("G0401");
            Assert.Equal(new[] { "G0401" }, again.Shown);
        }

        /// <summary>
        /// Job 2's error paths: a wrong password brings the login dialog back with the app's wrong
        /// id/password guide; a ticket the service no longer knows is replaced by a silent login with
        /// the stored account (the product info update check G0502 asks for a valid login).
        /// </summary>
        [Fact]
        public void WrongPasswordIsRefusedAndAnUnknownTicketLogsInAgainSilently()
        {
            var app = AppHarness.StartAtHome(useCloud: true);
            TapHome(app, "D0112");
            EnterLogin(app, Account, "wrong");
            app.WaitUntil(() => app.Shown.Count(id => id == "D0112") == 2, "login dialog again");
            Assert.Equal(ResourceUtil.GetString("dialog_error_wrong_id_pass"), app.Dialog<LoginDialogViewModel>().Guide);
            Assert.True(string.IsNullOrEmpty(Ticket));
            EnterLogin(app, Account, Password);
            app.WaitUntil(() => MenuIds(app).Contains("D0113"), "logged in");
            Answer(app, Strings.notification_item_update, Strings.dialog_button_cancel);

            DependencyService.Get<IPreference>().PutTicket("ticket-the-service-forgot");
            TapHome(app, "G0501");
            app.WaitFor("G0501");
            TapSetting(app, 3);
            app.WaitFor("G0502");
            app.Content<ProductInfoViewModel>().CheckCommand.Execute();
            app.WaitUntil(() => Ticket != "ticket-the-service-forgot" && !string.IsNullOrEmpty(Ticket), "a new ticket");
            Answer(app, Strings.notification_item_update, Strings.dialog_button_cancel);
            Assert.Equal(2, app.Shown.Count(id => id == "D0112"));
        }

        /// <summary>
        /// Job 15: the settings screen shows the policy, version and licence dialogs (local pages of the
        /// app's assets), the product information screen, whose update check logs in first and then
        /// takes the model list from the cloud stand-in, the tutorial, and (debug mode) wipes the app's data.
        /// </summary>
        [Fact]
        public void SettingsShowPolicyVersionLicenceAndCheckTheProductInformation()
        {
            var app = AppHarness.StartAtHome(useCloud: true);
            TapHome(app, "G0501");
            app.WaitFor("G0501");
            TapSetting(app, 1);
            app.WaitFor("D0502");
            Assert.Contains("<html", Asset(app.Dialog<PolicySettingsDialogViewModel>().Url.Url));
            app.Dialog<PolicySettingsDialogViewModel>().PositiveCommand.Execute();
            TapSetting(app, 2);
            app.WaitFor("D0120");
            Assert.Contains(DependencyService.Get<IPreference>().GetVersionName(), app.Dialog<VersionInformationDialogViewModel>().VersionText);
            app.Dialog<VersionInformationDialogViewModel>().NegativeCommand.Execute();
            TapSetting(app, 16);
            app.WaitFor("D0136");
            Assert.Contains("<html", Asset(app.Dialog<LicenseDialogViewModel>().Url.Url));
            app.Dialog<LicenseDialogViewModel>().PositiveCommand.Execute();
            app.WaitUntil(() => !app.Main.IsShowDialog, "dialogs closed");

            TapSetting(app, 3);
            app.WaitFor("G0502");
            var productInfo = app.Content<ProductInfoViewModel>();
            int alerts = FormsPlatform.DialogHistory.Count;
            productInfo.CheckCommand.Execute();
            EnterLogin(app, Account, Password);
            app.WaitUntil(() => productInfo.Update.UpdateText.StartsWith(System.DateTime.Now.ToString("yyyy-MM-dd")), "the update check");
            Answer(app, Strings.notification_item_update, Strings.dialog_button_cancel);
            Assert.DoesNotContain(FormsPlatform.DialogHistory.Skip(alerts), alert => alert.Title == ResourceUtil.GetString(Strings.dialog_error));
            Assert.Equal(ResourceUtil.GetString(Strings.prover_status_older), productInfo.Update.StatusText);
            Assert.Equal("5S70", Assert.Single(DbInverterList.GetProductList().InverterList).InverterId);
            // A model list the service fails to give (an error code) is an error, not an update.
            string modelList = Path.Combine(Cloud.CloudServer.DefaultDataFolder, "modelList.xml");
            File.Move(modelList, modelList + ".away");
            try
            {
                productInfo.CheckCommand.Execute();
                Answer(app, Strings.dialog_error_updae_check, Strings.dialog_button_ok);
                // So is the model list downloaded again for a new language (AppHomeViewModel.ReDownloadModelList).
                var langChange = new DriveWizard.Component.IO.WebControl.WebControl().GetModelListInfoLangChange();
                app.WaitUntil(() => langChange.IsCompleted, "the model list for the language");
                Assert.NotEqual(0, langChange.Result);
            }
            finally
            {
                File.Move(modelList + ".away", modelList);
            }

            // The tutorial again, from the settings screen: it returns there.
            app.Back();
            app.WaitFor("G0501");
            TapSetting(app, 4);
            app.WaitFor("G0201");
            var tutorial = app.Content<TutorialViewModel>();
            int pages = tutorial.ItemsSource.Count;    // the last tap closes the tutorial and disposes it
            for (int page = 0; page < pages; page++) tutorial.NextPageCommand.Execute();
            app.WaitFor("G0501");

            // Debug mode's "InitAppData": database, preferences and files are wiped, the home hub shows.
            TapSetting(app, 19);
            Answer(app, Strings.dialog_confirm_init_app_data, Strings.dialog_button_ok);
            Answer(app, Strings.dialog_information_init_app_data, Strings.dialog_button_ok);
            app.WaitFor("G0401");
            Assert.Empty(DbInverterList.GetProductList().InverterList);
            Assert.Equal(1, DbApi.OpenDatabase().ExecuteScalar<int>("SELECT count(*) FROM etc_manager"));
            Assert.True(string.IsNullOrEmpty(Ticket));
            Assert.Equal(DbApi.NOW_DB_VERSION, DependencyService.Get<IPreference>().GetDatabaseVersion());
        }

        /// <summary>
        /// The tutorial opened from the settings, whose id G0201 is stacked a second time (the start's tutorial is still
        /// there), returns to G0501 and releases the tutorial it showed, not the start's one.
        /// </summary>
        [Fact]
        public void TutorialOpenedFromTheSettingsIsReleasedWhenItReturns()
        {
            var app = AppHarness.StartAtHome();
            TapHome(app, "G0501");
            app.WaitFor("G0501");
            TapSetting(app, 4);
            app.WaitFor("G0201");
            var tutorial = app.Content<TutorialViewModel>();
            int pages = tutorial.ItemsSource.Count;
            for (int page = 0; page < pages; page++) tutorial.NextPageCommand.Execute();
            app.WaitFor("G0501");
            Assert.Null(tutorial.ItemsSource);
        }

        /// <summary>
        /// Job 16: the home hub's help (D0142, a local page of the app's assets) and the web access page
        /// G0601 that the login dialog's member registration link opens on the sign-in service's page.
        /// </summary>
        [Fact]
        public void HelpShowsTheLocalPageAndRegistrationOpensTheWebAccessPage()
        {
            var app = AppHarness.StartAtHome(useCloud: true);
            ((ActionBarStyle)app.Content<AppHomeViewModel>().HeaderStyle).Function1Action();
            var main = (MainPageViewModel)app.Main;
            main.ItemTappedCommand.Execute(new ItemTappedEventArgs(null, main.ContextMenus.Single(m => m.Id == "M0004")));
            app.WaitFor("D0142");
            var help = app.Dialog<HelpDialogViewModel>();
            Assert.EndsWith("/help_d01_apphome.html", help.Url.Url);
            Assert.Contains("<html", Asset(help.Url.Url));
            help.NegativeCommand.Execute();

            TapHome(app, "D0112");
            app.WaitFor("D0112");
            app.Dialog<LoginDialogViewModel>().TappedRegistration();
            app.WaitFor("G0601");
            Assert.Equal("http://" + Cloud.CloudService.SignInHost + "/common/newRegister/", app.Content<WebAccessViewModel>().Url);
            app.Back();
            app.WaitFor("G0401");
        }

        /// <summary>The local page a web view of the app opens (file:///android_asset/...), read from the app's assets.</summary>
        private static string Asset(string url)
        {
            const string assets = "file:///android_asset/";
            Assert.StartsWith(assets, url);
            using (var reader = new StreamReader(Android.App.Application.Context.Assets.Open(url.Substring(assets.Length))))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Job 15's imports: a .dwdoc opened with the running app (on the sign-in screen), then a .dwsw
        /// opened with it at the next start, are taken up on the home hub: the settings screen imports
        /// the model list and the documents, then the setup wizard files.
        /// </summary>
        [Fact]
        public void DocumentAndSetupArchivesHandedToTheAppAreImported()
        {
            var app = StartAtLogin(useCloud: false);
            DriveWizard.Example.Start.Open(AppHarness.Download("SIMDRV.dwdoc", Dwdoc()));
            app.Content<LoginViewModel>().NonLoginCommand.Execute();
            app.WaitFor("G0501");
            Answer(app, Strings.dialog_import_troubleshoot_message, Strings.dialog_button_ok);
            app.WaitUntil(() => !ApplicationInformation.GetInstance().IsRunningImportData(), "the document import");
            var inverter = Assert.Single(DbInverterList.GetProductList().InverterList);
            Assert.Equal("5S70", inverter.InverterId);
            Assert.Equal(DbConstantInfo.UpdateStatusInfo.DOWNLOADED, inverter.UpdateTroubleshoot);
            Assert.True(File.Exists(Path.Combine(FileControlUtil.GetTroubleshootImgPath(), "5S70", "fault_reset.png")));

            // The next start, with a .dwsw opened with the app: a returning user goes to the home hub.
            app = AppHarness.Start(dataFolder: app.DataFolder, file: AppHarness.Download("SIMDRV.dwsw", Dwsw()));
            app.WaitFor("G0501");
            Answer(app, Strings.dialog_import_setupfile_message, Strings.dialog_button_ok);
            string setup = Path.Combine(FileControlUtil.GetSetupFilePath(), "5S70", "0000");
            app.WaitUntil(() => File.Exists(Path.Combine(setup, "setupfiles", "eng", "setup_wizard.html")), "the setup wizard files");
            Assert.Equal(new[] { setup }, FileControlUtil.GetTargetInverterSetupDirPathList("5S70"));
        }

        /// <summary>
        /// Files opened with the app that MainActivity.NewIntentProcess refuses: another format gets the
        /// "format not supported" toast, a firmware .dwfw outside admin mode the "please execute admin
        /// mode" error; neither is kept for an import.
        /// </summary>
        [Fact]
        public void FilesOfAnotherFormatAndFirmwareWithoutAdminModeAreRefused()
        {
            var app = AppHarness.StartAtHome();
            var console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(printed));
            try
            {
                DriveWizard.Example.Start.Open(AppHarness.Download("notes.txt", new byte[] { 0x41 }));
                app.WaitUntil(() => printed.ToString().Contains("Toast: " + ResourceUtil.GetString(Strings.dialog_message_data_format_not_support)), "the format toast");
            }
            finally
            {
                Console.SetOut(console);
            }
            DriveWizard.Example.Start.Open(AppHarness.Download("firmware.dwfw", new byte[] { 0x50, 0x4B }));
            int answered = 0;
            app.WaitUntil(() =>
            {
                // The message is shown by each screen resuming; every one is answered.
                foreach (var alert in FormsPlatform.OpenDialogs.Where(d => d.Message == ResourceUtil.GetString(Strings.dialog_please_execute_admin_mode)))
                {
                    alert.Answer(ResourceUtil.GetString(Strings.dialog_button_ok));
                    answered++;
                }
                return answered > 0 && ApplicationInformation.GetInstance().GetNativeErrorMsgId() == "";
            }, "the admin mode error");
            Assert.Equal("", DependencyService.Get<IFileControl>().IsWatingIntent());
            Assert.False(FileControlUtil.IsDwfwTmpFile());
        }

        /// <summary>
        /// A .dwsw as the settings screen and the setup wizard read it: setup.xml (model, setup id,
        /// software versions, a summary per language) and the wizard pages in a folder per language.
        /// </summary>
        private static byte[] Dwsw()
        {
            var archive = new MemoryStream();
            using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("setup.xml").Open()))
                    writer.Write("<setup><version>1</version><setupinfo><setupid>SW0001</setupid><ptype>5S70</ptype>"
                        + "<softversionptn>*</softversionptn><summary lang=\"eng\"><name>Pump</name><desc>Pump set-up</desc></summary>"
                        + "</setupinfo></setup>");
                using (var writer = new StreamWriter(zip.CreateEntry("setupfiles/eng/setup_wizard.html").Open()))
                    writer.Write("<html><body>Pump set-up</body></html>");
            }
            return archive.ToArray();
        }

        /// <summary>
        /// A .dwdoc as the import reads it (LocalTroubleshoot, FileControlUtil.LoadLocal*): under one
        /// top folder, modelList.xml and {userregion}/troubleshootings/{name}/{type}/{language}/list.xml,
        /// with the images a document lists in img/ beside it. Made from the cloud stand-in's documents.
        /// </summary>
        private static byte[] Dwdoc()
        {
            string data = Cloud.CloudServer.DefaultDataFolder;
            string contents = Path.Combine(data, "contents", "SIMDRV-2A0015");
            var list = XDocument.Load(Path.Combine(data, "modelList.xml"));
            list.Root.Element("userregion").Value = "eu";
            var archive = new MemoryStream();
            using (var zip = new ZipArchive(archive, ZipArchiveMode.Create, true))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("dwdoc/modelList.xml").Open())) list.Save(writer);
                string folder = "dwdoc/eu/troubleshootings/SIMDRV/{0}/eng/";
                foreach (var type in new[] { "alarm", "param", "monitor", "state" })
                    zip.CreateEntryFromFile(Path.Combine(contents, "eng", type + ".xml"), string.Format(folder, type) + "list.xml");
                foreach (var image in Directory.GetFiles(Path.Combine(contents, "img")))
                    zip.CreateEntryFromFile(image, string.Format(folder, "alarm") + "img/" + Path.GetFileName(image));
            }
            return archive.ToArray();
        }
    }
}
