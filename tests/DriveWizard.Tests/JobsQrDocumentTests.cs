using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Host;
using DriveWizard.Component.Database;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Header;
using Prism.Commands;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;

namespace DriveWizard.Tests
{
    /// <summary>
    /// Job 3 (QR code: read, product info, history, mail) and job 4 (reference documents), from the app's start.
    /// </summary>
    public class JobsQrDocumentTests
    {
        /// <summary>Taps a row of a list the screen binds to its ItemTappedCommand.</summary>
        private static void Tap(DelegateCommand<object> command, object item) =>
            command.Execute(new ItemTappedEventArgs(null, item));

        /// <summary>A property of a screen's view model (some view models are internal to the app).</summary>
        private static T Get<T>(object viewModel, string name) =>
            (T)viewModel.GetType().GetProperty(name).GetValue(viewModel);

        /// <summary>A PGM picture of the QR code, as the camera would see it.</summary>
        private static string QrPicture(string text)
        {
            var matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 200, 200);
            string path = Path.Combine(Path.GetTempPath(), "dw-qr-" + Guid.NewGuid().ToString("N") + ".pgm");
            using (var file = File.Create(path))
            {
                var head = System.Text.Encoding.ASCII.GetBytes($"P5\n{matrix.Width} {matrix.Height}\n255\n");
                file.Write(head, 0, head.Length);
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        file.WriteByte(matrix[x, y] ? (byte)0 : (byte)255);
            }
            return path;
        }

        /// <summary>Job 3: the camera reads the product's QR code, the product info shows and is kept in the history.</summary>
        [Fact]
        public void QrCodeIsReadLookedUpKeptInHistoryAndMailed()
        {
            var app = AppHarness.StartAtHome(useCloud: true);
            var home = app.Content<AppHomeViewModel>();
            Tap(home.ItemTappedCommand, home.Menus.Single(x => x.Id == "G2101"));
            app.WaitFor("G2101");
            var menu = app.Main.Content.GetViewModel();
            Tap(Get<DelegateCommand<object>>(menu, "ItemTappedCommand"),
                Get<ObservableCollection<BasicIndexMenuItem>>(menu, "Documents").Single(x => x.StringOption == "G210202"));
            app.WaitFor("G210202");
            Assert.IsType<QRHeaderViewModel>(app.Main.Header.GetViewModel());
            ZXingScannerView.CameraImagePath = QrPicture("5S70,SIMDRV-2A0015,S70000000000044");
            try
            {
                app.WaitFor("G2104");    // read, looked up in the cloud, kept in the history
            }
            finally
            {
                File.Delete(ZXingScannerView.CameraImagePath);
                ZXingScannerView.CameraImagePath = null;
            }
            var info = app.Main.Content.GetViewModel();
            Assert.Equal("S70000000000044", Get<string>(info, "SerialNo"));
            Assert.Equal("SIMDRV-2A0015", DbApi.OpenDatabase().ExecuteScalar<string>(
                "SELECT product_model FROM qr_history_manager WHERE serial_no = ?", "S70000000000044"));

            // Mail: the mail app is handed the product info as text.
            ((OperationFooterStyle)info.FooterStyle).Function1Action();
            var mail = AndroidHost.StartedActivities.Last();
            Assert.Equal(Intent.ActionSend, mail.Action);
            Assert.Contains("S70000000000044\n", (string)mail.GetExtra(Intent.ExtraText));

            // History: back home, QR menu, history, the row opens the product info again.
            app.Main.Header.GetViewModel().NavigationCommand.Execute();
            app.WaitFor("G0401");
            Tap(home.ItemTappedCommand, home.Menus.Single(x => x.Id == "G2101"));
            app.WaitFor("G2101");
            menu = app.Main.Content.GetViewModel();
            Tap(Get<DelegateCommand<object>>(menu, "ItemTappedCommand"),
                Get<ObservableCollection<BasicIndexMenuItem>>(menu, "Documents").Single(x => x.StringOption == "G2103"));
            app.WaitFor("G2103");
            var history = app.Main.Content.GetViewModel();
            Tap(Get<DelegateCommand<object>>(history, "ItemTappedCommand"),
                Get<ObservableCollection<BasicIndexMenuItem>>(history, "Documents").Single());
            app.WaitFor("G2104");
            Assert.Equal("S70000000000044", Get<string>(app.Main.Content.GetViewModel(), "SerialNo"));
        }
    }
}
