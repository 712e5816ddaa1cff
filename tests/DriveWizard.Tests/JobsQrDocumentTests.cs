using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Host;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.Xml;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Document;
using DriveWizard.UI.Fragment.Document.Base;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;
using MenuItem = DriveWizard.UI.Fragment.Basic.MenuItem;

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

        /// <summary>Taps the row of the showing screen's list that the condition picks, then waits for the next screen.</summary>
        private static void TapRow<T>(AppHarness app, string list, Func<T, bool> pick, string next)
        {
            var screen = app.Main.Content.GetViewModel();
            var rows = Get<IEnumerable<T>>(screen, list);
            Tap(Get<DelegateCommand<object>>(screen, "ItemTappedCommand"), rows.First(pick));
            app.WaitFor(next);
        }

        /// <summary>Goes back (the header's back button) through the screens named.</summary>
        private static void Back(AppHarness app, params string[] screens)
        {
            foreach (var screen in screens)
            {
                app.Main.Header.GetViewModel().NavigationCommand.Execute();
                app.WaitFor(screen);
            }
        }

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

        /// <summary>From the home hub to the camera screen G210202 (QR menu G2101, its read entry); the camera sees the code until the app has read it.</summary>
        private static void ReadQrCode(AppHarness app, string text, Func<bool> read, string what)
        {
            TapRow<MenuItem>(app, "Menus", x => x.Id == "G2101", "G2101");
            TapRow<BasicIndexMenuItem>(app, "Documents", x => x.StringOption == "G210202", "G210202");
            Assert.IsType<QRHeaderViewModel>(app.Main.Header.GetViewModel());    // H2102
            ZXingScannerView.CameraImagePath = QrPicture(text);
            try
            {
                app.WaitUntil(read, what);
            }
            finally
            {
                File.Delete(ZXingScannerView.CameraImagePath);
                ZXingScannerView.CameraImagePath = null;
            }
        }

        /// <summary>Job 3: the camera reads the product's QR code, the product info shows, is kept in the history and mailed.</summary>
        [Fact]
        public void QrCodeIsReadLookedUpKeptInHistoryAndMailed()
        {
            var app = AppHarness.StartAtHome(useCloud: true);
            ReadQrCode(app, "5S70,SIMDRV-2A0015,S70000000000044", () => app.Shown.Last() == "G2104", "G2104");    // looked up in the cloud, kept in the history
            FormsPlatform.RunUntil(() => false, TimeSpan.FromMilliseconds(300));    // G2104 sets its footer 200 ms after it shows
            var info = app.Main.Content.GetViewModel();
            Assert.Equal("S70000000000044", Get<string>(info, "SerialNo"));
            Assert.Equal("SIMDRV-2A0015", DbApi.OpenDatabase().ExecuteScalar<string>(
                "SELECT product_model FROM qr_history_manager WHERE serial_no = ?", "S70000000000044"));

            // Mail: the mail app is handed the product info as text.
            ((OperationFooterStyle)info.FooterStyle).Function1Action();
            var mail = AndroidHost.StartedActivities.Last();
            Assert.Equal(Intent.ActionSend, mail.Action);
            Assert.Contains("S70000000000044\n", (string)mail.GetExtra(Intent.ExtraText));

            // History G2103: its row opens the product info again.
            Back(app, "G0401");
            TapRow<MenuItem>(app, "Menus", x => x.Id == "G2101", "G2101");
            TapRow<BasicIndexMenuItem>(app, "Documents", x => x.StringOption == "G2103", "G2103");
            TapRow<BasicIndexMenuItem>(app, "Documents", x => true, "G2104");
            Assert.Equal("S70000000000044", Get<string>(app.Main.Content.GetViewModel(), "SerialNo"));
        }

        /// <summary>Job 3: the product info opened from the history and updated from the cloud keeps the read QR code in the history.</summary>
        [Fact]
        public void ProductInfoUpdatedFromTheHistoryKeepsTheQrCode()
        {
            const string code = "5S70,SIMDRV-2A0015,S70000000000044";
            var app = AppHarness.StartAtHome(useCloud: true);
            ReadQrCode(app, code, () => app.Shown.Last() == "G2104", "G2104");
            FormsPlatform.RunUntil(() => false, TimeSpan.FromMilliseconds(300));    // G2104 sets its footer 200 ms after it shows
            string read = DbApi.OpenDatabase().ExecuteScalar<string>("SELECT read_time_stamp FROM qr_history_manager");
            Back(app, "G0401");
            TapRow<MenuItem>(app, "Menus", x => x.Id == "G2101", "G2101");
            TapRow<BasicIndexMenuItem>(app, "Documents", x => x.StringOption == "G2103", "G2103");
            TapRow<BasicIndexMenuItem>(app, "Documents", x => true, "G2104");
            app.WaitUntil(() => DateTimeOffset.UtcNow.ToUnixTimeSeconds() > long.Parse(read), "a later read time");    // kept in seconds
            app.Main.Content.GetViewModel().ContextMenuStyle.Single(x => x.Id == "M0005").Action();    // update
            app.WaitFor("D0112");
            var login = app.Dialog<LoginDialogViewModel>();
            login.Account = "tester@example.com";
            login.Password = "drive-test-1";
            login.PositiveCommand.Execute();
            app.WaitUntil(() => DbApi.OpenDatabase().ExecuteScalar<string>("SELECT read_time_stamp FROM qr_history_manager") != read, "the updated entry");
            foreach (var alert in FormsPlatform.OpenDialogs.Where(x => x.Page == app.App.MainPage && x.Message == ResourceUtil.GetString(ResourceDefine.Strings.notification_item_update)).ToList())
                alert.Answer(alert.Cancel);    // a first sign-in asks to open the updated products' documents: not now
            Assert.Equal(code, DbApi.OpenDatabase().ExecuteScalar<string>("SELECT qr_code FROM qr_history_manager"));
        }

        /// <summary>A QR code without a 15-character serial in its third field is shown as read, not looked up or kept.</summary>
        [Fact]
        public void QrCodeNotInTheProductFormatIsShownNotLookedUp()
        {
            var app = AppHarness.StartAtHome();
            ReadQrCode(app, "https://example.com/manual,SIMDRV,SIM0000042",
                () => FormsPlatform.OpenDialogs.Any(x => x.Message.EndsWith("\n\nhttps://example.com/manual,SIMDRV,SIM0000042")), "the read text");
            FormsPlatform.OpenDialogs.Last(x => x.Message.EndsWith("\n\nhttps://example.com/manual,SIMDRV,SIM0000042")).Answer(ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_ok));
            Assert.Equal("G0401", app.Shown.Last());
            Assert.Equal(0, DbApi.OpenDatabase().ExecuteScalar<int>("SELECT count(*) FROM qr_history_manager"));
        }

        /// <summary>Job 4: the documents of the model picked from the cloud's model list are downloaded and browsed.</summary>
        [Fact]
        public void ReferenceDocumentsAreDownloadedAndBrowsed()
        {
            var app = AppHarness.StartAtHome(useCloud: true);
            TapRow<MenuItem>(app, "Menus", x => x.Id == "G3101", "D0112");    // documents need a first sign-in: it downloads the model list
            var login = app.Dialog<LoginDialogViewModel>();
            login.Account = "tester@example.com";
            login.Password = "drive-test-1";
            FormsPlatform.PreparedAnswers.Enqueue(ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel));    // "product info updated, open the documents?"
            FormsPlatform.PreparedAnswers.Enqueue(ResourceUtil.GetString(ResourceDefine.Strings.dialog_download_troubleshoot_positive));
            login.PositiveCommand.Execute();
            app.WaitFor("G3101");
            TapRow<InverterItem>(app, "InverterItems", x => x.ProductModel == "SIMDRV-2A0015", "G3102");    // "download?" yes

            // Alarms: category, alarm, cause, remedy.
            TapRow<BasicIndexMenuItem>(app, "Documents", x => x.StringOption == "G3201", "G3201");
            TapRow<DocumentCategoryData>(app, "Categories", x => x.CategoryId == "fault", "G3202");
            TapRow<DocumentListIndexData>(app, "Documents", x => x.Text.Contains("Overcurrent"), "G3203");
            TapRow<DocumentSubListIndexData>(app, "DocumentDetails", x => x.Text == "The motor cable is short-circuited.", "G3204");
            Assert.Contains("Replace damaged wiring.", app.Content<ArarmDetailViewModel>().ConfirmationMethod.Html);
            Back(app, "G3203", "G3202", "G3201", "G3102");

            // Parameters: category, subcategory, parameter, its settings; one without settings.
            TapRow<BasicIndexMenuItem>(app, "Documents", x => x.StringOption == "G3301", "G3301");
            TapRow<DocumentCategoryData>(app, "Categories", x => x.CategoryId == "A", "G3302");
            TapRow<DocumentListIndexData>(app, "Documents", x => x.StringOption == "A1", "G3303");
            TapRow<DocumentSubListIndexData>(app, "DocumentDetails", x => x.StringOption == "A1-02", "G3304");
            var settings = app.Content<ParameterDetailA1ViewModel>().ParameterDetails.OfType<ParameterDetailListData>().Single().SubDataList;
            Tap(app.Content<ParameterDetailA1ViewModel>().ItemTappedCommand, settings.Single(x => x.IsSubPage));
            app.WaitFor("G3305");
            Assert.Contains("without an encoder", app.Content<ParameterDetailA2ViewModel>().FunctionHtml);
            Back(app, "G3304", "G3303");
            TapRow<DocumentSubListIndexData>(app, "DocumentDetails", x => x.StringOption == "A1-04", "G3306");
            Back(app, "G3303", "G3302", "G3301", "G3102");

            // Statuses: state, cause, remedy.
            TapRow<BasicIndexMenuItem>(app, "Documents", x => x.StringOption == "G3401", "G3401");
            TapRow<DocumentListIndexData>(app, "Documents", x => x.Text == "The motor does not rotate", "G3402");
            TapRow<DocumentSubListIndexData>(app, "DocumentDetails", x => x.Text == "The frequency reference is zero.", "G3403");
            Assert.Contains("Set a frequency reference.", app.Content<StatusDetailViewModel>().ConfirmationMethod.Html);
            Back(app, "G3402", "G3401", "G3102");

            // History: what was opened.
            TapRow<BasicIndexMenuItem>(app, "Documents", x => x.StringOption == "G3501", "G3501");
            Assert.Equal(new[] { "A1-02", "A1-04", "The motor does not rotate", "oC Overcurrent" },
                app.Content<HistoryIndexViewModel>().Documents.Select(x => x.StringOption ?? x.Text).OrderBy(x => x, StringComparer.Ordinal));
            TapRow<DocumentListIndexData>(app, "Documents", x => x.Text == "oC Overcurrent", "G3203");
            Back(app, "G3501", "G3102");

            // Search: the header's search button, then a parameter number.
            ((ActionBarStyle)app.Content<DocumentIndexViewModel>().HeaderStyle).Function2Action();
            var searchBar = Assert.IsType<SearchBarViewModel>(app.Main.Header.GetViewModel());    // G3601
            searchBar.SearchCommand.Execute("b1-01");
            app.WaitFor("G3602");
            TapRow<SearchResultData>(app, "SearchResults", x => x.IsCategory && x.DocumentType == 2, "G3602");
            TapRow<SearchResultData>(app, "SearchResults", x => x.ListName == "b1-01: Frequency Reference Selection 1", "G3304");
            Assert.Equal("b1-01", app.Content<ParameterDetailA1ViewModel>().ParameterNo);
        }

        /// <summary>
        /// A newer version of a document replaces the rows of the old one (alarms read back per alarm type): the model
        /// list and the alarm document registered as the download does it (WebControl.GetModelListCommon, GetTroubleshootHttp), twice.
        /// </summary>
        [Fact]
        public void NewerDocumentVersionReplacesTheOldRows()
        {
            var app = AppHarness.Start();
            app.WaitFor("D0501");    // the database is set up
            string[] Faults(int version, string alarms)
            {
                var modelList = new DbCloud2LocalModelList();
                modelList.Start();
                Assert.True(XmlParser.ModelListRegister(ref modelList, XmlParser.ModelListParse(string.Format(ModelListXml, version))));
                modelList.Finish();
                InverterItem drive = DbInverterList.GetProductList().InverterList.Single(x => x.Title == "TSTDRV");
                var documents = new BaseDbCloud2LocalDocument();
                documents.SetMasterInverterManagerSrgKey(drive.SrgKey);
                documents.Start();
                Assert.True(XmlParser.AlarmRegister(ref documents, XmlParser.AlarmParse(string.Format(AlarmXml, version, alarms), "")));
                documents.Finish(drive.InverterId);
                return new DocumentModel().GetReferenceDocumentAlarmList(drive, "fault").ItemList.Select(x => x.ListName).ToArray();
            }

            Assert.Equal(new[] { "oC Overcurrent", "ov Overvoltage" }, Faults(0, Alarm("oC", "Overcurrent") + Alarm("ov", "Overvoltage")));
            Assert.Equal(new[] { "oC Overcurrent (output)" }, Faults(1, Alarm("oC", "Overcurrent (output)")));
        }

        /// <summary>
        /// A newer model list that holds two stored models keeps the list's previous version (the version is moved once,
        /// not once per model).
        /// </summary>
        [Fact]
        public void NewerModelListKeepsThePreviousVersion()
        {
            var app = AppHarness.Start();
            app.WaitFor("D0501");    // the database is set up
            foreach (int version in new[] { 5, 6 })
            {
                var modelList = new DbCloud2LocalModelList();
                modelList.Start();
                Assert.True(XmlParser.ModelListRegister(ref modelList, XmlParser.ModelListParse(string.Format(TwoModelListXml, version))));
                modelList.Finish();
            }
            Assert.Equal((6L, 5L), (DbCloud2LocalModelList.GetVersion(), DbCloud2LocalModelList.GetPreVersion()));
        }

        /// <summary>A newer monitor document replaces the categories of the old one: the drive lists its monitor category once.</summary>
        [Fact]
        public void NewerMonitorDocumentReplacesItsCategories()
        {
            var app = AppHarness.Start();
            app.WaitFor("D0501");    // the database is set up
            InverterItem drive = null;
            foreach (int version in new[] { 0, 1 })
            {
                var modelList = new DbCloud2LocalModelList();
                modelList.Start();
                Assert.True(XmlParser.ModelListRegister(ref modelList, XmlParser.ModelListParse(string.Format(MonitorModelListXml, version))));
                modelList.Finish();
                drive = DbInverterList.GetProductList().InverterList.Single(x => x.Title == "TSTDRV");
                var documents = new BaseDbCloud2LocalDocument();
                documents.SetMasterInverterManagerSrgKey(drive.SrgKey);
                documents.Start();
                Assert.True(XmlParser.MonitorRegister(ref documents, XmlParser.MonitorParse(string.Format(MonitorXml, version), "")));
                documents.Finish(drive.InverterId);
            }
            Assert.Equal(new[] { "U" }, new DocumentModel().GetDocumentParameterMonitorCategoryList(drive).categoryList.Select(x => x.categoryId));
        }

        private const string TwoModelListXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><modelList><version>{0}</version><userregion></userregion>" +
            "<item model=\"TSTDRV-1A0001\"><summary lang=\"eng\"><series>TSTDRV</series><name>TSTDRV</name><ptype>5T01</ptype>" +
            "<desc>Test drive</desc></summary><contents base=\"contents/TSTDRV-1A0001/\"></contents></item>" +
            "<item model=\"TSTDRW-1A0001\"><summary lang=\"eng\"><series>TSTDRW</series><name>TSTDRW</name><ptype>5T02</ptype>" +
            "<desc>Second test drive</desc></summary><contents base=\"contents/TSTDRW-1A0001/\"></contents></item></modelList>";

        private const string MonitorModelListXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><modelList><version>{0}</version><userregion></userregion>" +
            "<item model=\"TSTDRV-1A0001\"><summary lang=\"eng\"><series>TSTDRV</series><name>TSTDRV</name><ptype>5T01</ptype>" +
            "<desc>Test drive</desc></summary><contents base=\"contents/TSTDRV-1A0001/\">" +
            "<monitor><list edition=\"eng\" major=\"1\" minor=\"{0}\">monitor.xml</list></monitor></contents></item></modelList>";

        private const string MonitorXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><monitorlist><header><ptype>5T01</ptype><model>TSTDRV-1A0001</model>" +
            "<docno>TST-MON-1</docno><docregion>common</docregion><edition>eng</edition><version><major>1</major><minor>{0}</minor></version></header>" +
            "<category><number>U</number><name>Monitors</name><subcategory><number>U1</number><name>Status</name><monitor><monitor_info>" +
            "<number>U1-01</number><name>Freq</name><desc>Shows</desc><control_mode><vf value=\"1\"/></control_mode><aol>10 V</aol>" +
            "<unit>Hz</unit><addr>0840</addr><expert value=\"0\"/></monitor_info></monitor></subcategory></category></monitorlist>";

        private static string Alarm(string code, string name) =>
            $"<alarm><msgph>{code}</msgph><code>07</code><name>{name}</name><note>-</note></alarm>";

        private const string ModelListXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><modelList><version>{0}</version><userregion></userregion>" +
            "<item model=\"TSTDRV-1A0001\"><summary lang=\"eng\"><series>TSTDRV</series><name>TSTDRV</name><ptype>5T01</ptype>" +
            "<desc>Test drive</desc></summary><contents base=\"contents/TSTDRV-1A0001/\">" +
            "<alarm><list edition=\"eng\" major=\"1\" minor=\"{0}\">alarm.xml</list></alarm></contents></item></modelList>";

        private const string AlarmXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><alarmlist><header><ptype>5T01</ptype><model>TSTDRV-1A0001</model>" +
            "<docno>TST-ALM-1</docno><docregion>common</docregion><edition>eng</edition><version><major>1</major><minor>{0}</minor></version></header>" +
            "<category><name>Faults</name><type>fault</type>{1}</category><category><name>Alarms</name><type>alarm</type>" +
            "<alarm><msgph>bb</msgph><code>08</code><name>Baseblock</name><note>-</note></alarm></category></alarmlist>";
    }
}
