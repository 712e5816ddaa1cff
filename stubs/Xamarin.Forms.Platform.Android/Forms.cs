// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android: Init, which the activity calls before it
// loads the app. It initialises the Forms platform stand-in (stubs/FormsPlatform) on the calling thread, which
// becomes the main thread, and registers the renderers the app's assemblies export ([assembly: ExportRenderer]).
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Headless;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init(Context activity, Bundle bundle)
        {
            FormsPlatform.Init(Assembly.GetCallingAssembly());
            if (IsInitialized) return;
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}
