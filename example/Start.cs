// The app's start on this machine: Android's part in starting it, on the stand-ins, and no more. Android makes
// the app's Application (003's src/ApplicationClassSample/MyApplication.cs) and calls its OnCreate, then makes
// the launcher activity (src/MainActivity.cs) with the intent it is started with and calls its OnCreate and
// OnStart; MainActivity does the rest (Forms.Init, LoadApplication, temp folders, the file handed over).
// The example program and the tests start the app through this class.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Runtime;
using ApplicationClassSample;
using DriveWizard.Droid;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Di;
using Xamarin.Forms;

namespace DriveWizard.Example
{
    public static class Start
    {
        private static readonly Instrumentation sInstrumentation = new Instrumentation();

        /// <summary>The activity of the app started last.</summary>
        public static MainActivity Activity { get; private set; }

        /// <summary>
        /// Starts the app with its data under <paramref name="appDataFolder"/> (the phone's app storage: kept
        /// between starts). Each screen the app shows is then passed to <paramref name="screenShown"/>: the
        /// fragment id of the content (e.g. "G0201") or the id of a dialog (e.g. "D0501").
        /// The caller pumps the main loop afterwards (FormsPlatform.Run / RunUntil).
        /// Without <paramref name="file"/> the app is started from its launcher icon; with it, the file is opened
        /// with the app, as a file manager opens it (an ACTION_VIEW intent with its file:// uri).
        /// </summary>
        public static App Run(string appDataFolder, Action<string> screenShown, string file = null)
        {
            // The app's process and its Application
            AndroidHost.Setup(appDataFolder);
            sInstrumentation.CallApplicationOnCreate(new MyApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));

            // The activity, with the intent it is started with
            var launch = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            Activity = new MainActivity { Intent = file == null ? launch : ViewIntent(file) };
            sInstrumentation.CallActivityOnCreate(Activity, null);
            sInstrumentation.CallActivityOnStart(Activity);

            var app = (App)Xamarin.Forms.Application.Current;
            WatchScreens(app, screenShown);
            return app;
        }

        /// <summary>
        /// Opens <paramref name="file"/> with the running app, as a file manager does: the app is paused, its
        /// (single instance) activity gets the intent through OnNewIntent, and it resumes.
        /// </summary>
        public static void Open(string file)
        {
            sInstrumentation.CallActivityOnPause(Activity);
            sInstrumentation.CallActivityOnNewIntent(Activity, ViewIntent(file));
            sInstrumentation.CallActivityOnResume(Activity);
        }

        private static Intent ViewIntent(string file) =>
            new Intent(Intent.ActionView).SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(file))), "application/octet-stream");

        /// <summary>The main page's view model: the Detail of the master-detail page under the NavigationPage.</summary>
        public static MainPageViewModelBase MainPageViewModel(Xamarin.Forms.Application app)
        {
            var page = (app.MainPage as NavigationPage)?.CurrentPage;
            return ((page as MasterDetailPage)?.Detail ?? page)?.BindingContext as MainPageViewModelBase;
        }

        /// <summary>
        /// Reports the screen shown now and every later one, from the main page view model's Content and
        /// dialog slots. A dialog's id is the one its view model is registered under (App.RegisterDiContener).
        /// </summary>
        private static void WatchScreens(App app, Action<string> screenShown)
        {
            var main = MainPageViewModel(app);
            var registry = (DiContener)typeof(XamarinApplication)
                .GetProperty("DiContener", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(app);
            void ReportDialog(DialogBase dialog)
            {
                var viewModel = dialog?.GetViewModel();
                if (viewModel != null)
                    screenShown(registry.DialogList.FirstOrDefault(x => x.DialogViewModel == viewModel.GetType())?.Id ?? viewModel.GetType().Name);
            }
            void Report(string property)
            {
                switch (property)
                {
                    case nameof(main.Content):
                        var id = main.Content?.GetViewModel()?.FragmentId;
                        if (id != null) screenShown(id);
                        break;
                    case nameof(main.Dialog): ReportDialog(main.Dialog); break;
                    case nameof(main.SubDialog): ReportDialog(main.SubDialog); break;
                    case nameof(main.ProgressDialog): ReportDialog(main.ProgressDialog); break;
                }
            }
            foreach (var property in new[] { nameof(main.Content), nameof(main.Dialog), nameof(main.SubDialog), nameof(main.ProgressDialog) })
                Report(property);
            main.PropertyChanged += (sender, e) => Report(e.PropertyName);
        }
    }
}
