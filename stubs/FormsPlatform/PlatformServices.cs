// Stand-in for the Android IPlatformServices of Xamarin.Forms.Platform.Android: the main-thread dispatcher,
// timers, the app's assemblies, named font sizes, hashes, URIs, streams, the user store, and native sizes
// (a text-size estimate, as nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient sHttp = new HttpClient();
        private readonly MainLoop mLoop;
        private readonly Assembly[] mAppAssemblies;

        public PlatformServices(MainLoop loop, Assembly[] appAssemblies)
        {
            mLoop = loop;
            mAppAssemblies = appAssemblies;
        }

        public bool IsInvokeRequired => !mLoop.IsMainThread;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => mLoop.Post(action);

        public Ticker CreateTicker() => new LoopTicker(mLoop);

        /// <summary>The assemblies given to Init, Xamarin.Forms, and whatever else is loaded now.</summary>
        public Assembly[] GetAssemblies() =>
            mAppAssemblies
                .Concat(new[] { typeof(Element).Assembly, typeof(Xaml.XamlParseException).Assembly, typeof(PlatformServices).Assembly })
                .Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                .Distinct()
                .ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Android-like text sizes in device-independent units.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Default: return 14;
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: throw new ArgumentOutOfRangeException(nameof(size));
            }
        }

        /// <summary>No platform colours are known here.</summary>
        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            sHttp.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new UserStore(FormsPlatform.UserStoreDirectory);

        /// <summary>A phone opens the browser; here the URI is printed and kept in <see cref="FormsPlatform.OpenedUris"/>.</summary>
        public void OpenUriAction(Uri uri)
        {
            FormsPlatform.OpenedUris.Add(uri);
            FormsPlatform.Print($"[OpenUri] {uri}");
        }

        /// <summary>Runs <paramref name="callback"/> on the main thread every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback()) mLoop.PostDelayed(interval, Tick);
            }
            mLoop.PostDelayed(interval, Tick);
        }

        public void QuitApplication()
        {
            FormsPlatform.Print("[Quit]");
            mLoop.Quit();
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            NativeSize.Measure(view, widthConstraint, heightConstraint);
    }
}
