// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init and FormsAppCompatActivity.LoadApplication:
// installs the platform services, device info, system resources and dialog handling, and "shows" the
// application's pages (marks them platform-enabled, lays them out on the screen size, sends Appearing),
// without drawing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    /// <summary>
    /// Entry point. Call <see cref="Init"/> once on the thread that is to be the main (UI) thread, then
    /// create the Application, call <see cref="LoadApplication"/>, and pump the main loop with
    /// <see cref="Run"/>, <see cref="RunUntil"/> or <see cref="Wait"/>.
    /// Dialogs (DisplayAlert, DisplayActionSheet, DisplayPromptAsync) are printed to <see cref="Output"/> and
    /// answered from <see cref="PreparedAnswers"/>, else by <see cref="Answerer"/>, else they stay in
    /// <see cref="OpenDialogs"/> until the caller calls <see cref="DialogRequest.Answer"/>.
    /// </summary>
    public static class FormsPlatform
    {
        private static readonly object sDialogLock = new object();
        private static readonly List<DialogRequest> sOpenDialogs = new List<DialogRequest>();
        private static readonly object sSubscriber = new object();
        private static Application sApplication;
        private static Page sShownPage;

        public static MainLoop MainLoop { get; } = new MainLoop();

        /// <summary>Where dialogs and other platform events are printed (Console.Out unless set).</summary>
        public static TextWriter Output { get; set; } = Console.Out;

        /// <summary>Answers used in order for the next dialogs: a button's text, or a prompt's text.</summary>
        public static ConcurrentQueue<string> PreparedAnswers { get; } = new ConcurrentQueue<string>();

        /// <summary>Asked for a dialog when no prepared answer is left; returning null leaves the dialog open.</summary>
        public static Func<DialogRequest, string> Answerer { get; set; }

        /// <summary>Raised (on the thread that showed it) for every dialog shown, before it is answered.</summary>
        public static event Action<DialogRequest> DialogShown;

        /// <summary>Every dialog shown since Init, in order.</summary>
        public static List<DialogRequest> DialogHistory { get; } = new List<DialogRequest>();

        /// <summary>The URIs Device.OpenUri was asked to open.</summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>Folder behind Application's isolated storage (properties, image cache).</summary>
        public static string UserStoreDirectory { get; set; } =
            Path.Combine(Path.GetTempPath(), "FormsPlatform", "IsolatedStorage");

        /// <summary>The phone's screen in pixels (1080x1920 unless set before Init).</summary>
        public static Size ScreenPixels { get; set; } = new Size(1080, 1920);

        /// <summary>Pixels per device-independent unit (2.625 unless set before Init).</summary>
        public static double ScreenDensity { get; set; } = 2.625;

        public static bool IsInitialized { get; private set; }

        /// <summary>The dialogs on screen now, oldest first.</summary>
        public static IReadOnlyList<DialogRequest> OpenDialogs
        {
            get { lock (sDialogLock) return sOpenDialogs.ToArray(); }
        }

        /// <summary>
        /// What Forms.Init does on Android: the calling thread becomes the main thread, Device gets the platform
        /// services and device info, attribute registrations ([assembly: Dependency], effects, fonts) of the
        /// given assemblies are read, the system resources provider is registered, and dialogs are handled.
        /// Calling it again (a new start) rebinds the main thread to the caller, with an empty queue.
        /// </summary>
        public static void Init(params Assembly[] appAssemblies)
        {
            MainLoop.BindToCurrentThread();
            MainLoop.Clear();
            // Forms flags its pending relayout in statics until the queued (now dropped) pass runs: a new process has none.
            typeof(Layout).GetField("s_relayoutInProgress", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, false);
            (typeof(Layout).GetField("s_resolutionList", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null) as System.Collections.IList)?.Clear();
            if (IsInitialized) return;

            Device.PlatformServices = new PlatformServices(MainLoop, appAssemblies ?? new Assembly[0]);
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Device.SetFlags(new List<string>());
            Registrar.RegisterAll(new Type[0]);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();

            MessagingCenter.Subscribe<Page, AlertArguments>(sSubscriber, Page.AlertSignalName, (page, args) => Show(DialogRequest.From(page, args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(sSubscriber, Page.ActionSheetSignalName, (page, args) => Show(DialogRequest.From(page, args)));
            MessagingCenter.Subscribe<Page, PromptArguments>(sSubscriber, Page.PromptSignalName, (page, args) => Show(DialogRequest.From(page, args)));
            MessagingCenter.Subscribe<Page, bool>(sSubscriber, Page.BusySetSignalName, (page, busy) => Print($"[Busy] {(busy ? "on" : "off")}"));
            IsInitialized = true;
        }

        /// <summary>
        /// What LoadApplication does on Android: makes <paramref name="application"/> current and shows its
        /// MainPage (and every later MainPage). Shown elements are platform-enabled, the page is laid out on the
        /// screen size and gets Appearing. Application.SendStart is left to the caller, as the activity's
        /// start is.
        /// </summary>
        public static void LoadApplication(Application application)
        {
            if (!IsInitialized) throw new InvalidOperationException("FormsPlatform.Init must run first.");
            if (sApplication != null)
            {
                sApplication.PropertyChanged -= OnApplicationPropertyChanged;
                sApplication.DescendantAdded -= OnDescendantAdded;
            }
            sApplication = application;
            Application.Current = application;
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.DescendantAdded += OnDescendantAdded;
            ShowPage(application.MainPage);
        }

        /// <summary>Pumps the main loop until <see cref="MainLoop.Quit"/> (Application.Quit, QuitApplication).</summary>
        public static void Run() => MainLoop.Run();

        /// <summary>Pumps the main loop until <paramref name="condition"/> holds or <paramref name="timeout"/> passes.</summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout) => MainLoop.RunUntil(condition, timeout);

        /// <summary>Runs the items due now.</summary>
        public static int RunPending() => MainLoop.RunPending();

        /// <summary>Pumps until <paramref name="task"/> ends, then returns its result (throws on timeout or fault).</summary>
        public static T Wait<T>(Task<T> task, TimeSpan timeout)
        {
            Wait((Task)task, timeout);
            return task.Result;
        }

        /// <summary>Pumps until <paramref name="task"/> ends (throws on timeout or fault).</summary>
        public static void Wait(Task task, TimeSpan timeout)
        {
            if (!MainLoop.RunUntil(() => task.IsCompleted, timeout))
                throw new TimeoutException($"The task did not end within {timeout}.");
            task.GetAwaiter().GetResult();
        }

        internal static void Print(string line)
        {
            var output = Output;
            if (output == null) return;
            lock (output) output.WriteLine(line);
        }

        internal static void Closed(DialogRequest request)
        {
            lock (sDialogLock) sOpenDialogs.Remove(request);
        }

        private static void Show(DialogRequest request)
        {
            lock (sDialogLock)
            {
                sOpenDialogs.Add(request);
                DialogHistory.Add(request);
            }
            Print(request.ToString());
            DialogShown?.Invoke(request);
            if (request.IsAnswered) return;
            if (PreparedAnswers.TryDequeue(out var prepared))
            {
                request.Answer(prepared);
                return;
            }
            var answer = Answerer?.Invoke(request);
            if (answer != null && !request.IsAnswered) request.Answer(answer);
        }

        private static void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage)) ShowPage(((Application)sender).MainPage);
        }

        private static void OnDescendantAdded(object sender, ElementEventArgs e) => Enable(e.Element);

        private static void ShowPage(Page page)
        {
            if (page == sShownPage) return;
            if (sShownPage != null)
            {
                // The page that is replaced (by another, or by another application's) loses its renderers: no more layout.
                sShownPage.SendDisappearing();
                Enable(sShownPage, false);
            }
            sShownPage = page;
            if (page == null) return;
            Enable(page);
            var screen = Device.Info.ScaledScreenSize;
            // As on Android, the first layout pass comes from the main loop, after the activity's OnCreate.
            Device.BeginInvokeOnMainThread(() => page.Layout(new Rectangle(0, 0, screen.Width, screen.Height)));
            page.SendAppearing();
        }

        /// <summary>What creating renderers does: the element and everything under it become platform-enabled.</summary>
        private static void Enable(Element element, bool enabled = true)
        {
            if (element is VisualElement visual) visual.IsPlatformEnabled = enabled;
            foreach (var descendant in element.Descendants())
            {
                if (descendant is VisualElement v) v.IsPlatformEnabled = enabled;
                if (descendant is FlyoutPage flyout && enabled)
                {
                    flyout.SizeChanged -= OnFlyoutSizeChanged;
                    flyout.SizeChanged += OnFlyoutSizeChanged;
                }
            }
        }

        /// <summary>What the flyout (master-detail) renderer does on layout: the flyout and the detail get the page's area.</summary>
        private static void OnFlyoutSizeChanged(object sender, EventArgs e)
        {
            var flyout = (FlyoutPage)sender;
            var controller = (IFlyoutPageController)flyout;
            if (flyout.Flyout == null || flyout.Detail == null || flyout.Width <= 0) return;
            controller.FlyoutBounds = new Rectangle(0, 0, flyout.Width, flyout.Height);
            controller.DetailBounds = new Rectangle(0, 0, flyout.Width, flyout.Height);
        }
    }
}
