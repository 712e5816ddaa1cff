// Stand-in for the effect base class and the conversions of Xamarin.Forms.Platform.Android that 003's effects and
// renderers use: PlatformEffect (its Container and Control are Android views), Color.ToAndroid (the colour's
// components) and ResourceManager.GetDrawable (a drawable resource of the app, by file name).
using System.IO;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView>
    {
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B), (int)(255 * self.A));
    }

    public static class ResourceManager
    {
        /// <summary>The drawable named by the file name without extension; null when the app has no such drawable.</summary>
        public static Drawable GetDrawable(this Context context, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            int id = context.Resources.GetIdentifier(Path.GetFileNameWithoutExtension(name), "drawable", context.PackageName);
            return id == 0 ? null : new Drawable();
        }
    }
}
