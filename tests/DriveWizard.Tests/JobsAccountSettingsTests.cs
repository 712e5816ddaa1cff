using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DriveWizard.Utils;
using Strings = DriveWizard.Application.ResourceDefine.Strings;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Settings;
using DriveWizard.Application;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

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
        /// log out on the home hub, log in again there.
        /// </summary>
        [Fact]
        public void LogInOnTheLoginScreenThenLogOutAndInOnTheHomeHub()
        {
            var app = StartAtLogin(useCloud: true);
            // The debug account turns on debug mode: the app then uses its test hosts (the stand-in).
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

            TapHome(app, "D0113");
            Answer(app, Strings.dialog_logout_guidemessage, Strings.dialog_button_logout);
            app.WaitUntil(() => string.IsNullOrEmpty(Ticket) && MenuIds(app).Contains("D0112"), "logged out");

            TapHome(app, "D0112");
            EnterLogin(app, Account, Password);
            app.WaitUntil(() => !string.IsNullOrEmpty(Ticket) && MenuIds(app).Contains("D0113"), "logged in again");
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
            Assert.Equal(2, app.Shown.Count(id => id == "D0112"));
        }
    }
}
