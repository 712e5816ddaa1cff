// The app's start on this machine: what Android does in 003's MyApplication.OnCreate
// (src/ApplicationClassSample/MyApplication.cs) and MainActivity.OnCreate/OnStart (src/MainActivity.cs),
// on the stand-ins, and no more. The example program and the tests start the app through this class.
using System;
using System.Linq;
using System.Reflection;
using Android.Host;
using DriveWizard.Droid;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Di;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;

namespace DriveWizard.Example
{
    public static class Start
    {
        /// <summary>
        /// Starts the app with its data under <paramref name="appDataFolder"/> (the phone's app storage: kept
        /// between starts). Each screen the app shows is then passed to <paramref name="screenShown"/>: the
        /// fragment id of the content (e.g. "G0201") or the id of a dialog (e.g. "D0501").
        /// The caller pumps the main loop afterwards (FormsPlatform.Run / RunUntil).
        /// <paramref name="newIntent"/> does what MainActivity.NewIntentProcess does for a file opened with the app
        /// (copies it into the app's temp folders); without it the app is started from its launcher icon.
        /// </summary>
        public static App Run(string appDataFolder, Action<string> screenShown, Action newIntent = null)
        {
            // MyApplication.OnCreate (OxyPlot's Android renderer has no part here)
            AndroidHost.Setup(appDataFolder);
            DriveWizard.Droid.Utils.PreferenceUtil.setContext(Android.App.Application.Context);

            // MainActivity.OnCreate (the launcher activity Android creates: 003/Host/MainActivity.cs)
            new MainActivity();
            FormsPlatform.Init(typeof(App).Assembly, typeof(XamarinApplication).Assembly, typeof(MainActivity).Assembly);
            var app = new App(null);    // AndroidInitializer.RegisterTypes registers nothing
            FormsPlatform.LoadApplication(app);
            FileControlUtil.DeleteTmpDwbkp();
            FileControlUtil.DeleteCommonTmp();
            new DriveWizard.Droid.Utils.FileUtil().DeleteFilePickTempDir();
            newIntent?.Invoke();

            // MainActivity.OnStart
            app.SendStart();

            WatchScreens(app, screenShown);
            return app;
        }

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
