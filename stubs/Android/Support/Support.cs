// Stands for the Android support library bindings (Xamarin.Android.Support.v4): FileProvider (content:// uris
// for files of the app folder: content://<authority>/root/<absolute path>) and ShareCompat.IntentBuilder
// (the share chooser, printed: no other app exists here).
using System;
using Android.App;
using Android.Content;

namespace Android.Support.V4.Content
{
    public class FileProvider : Java.Lang.Object
    {
        private const string Root = "/root";

        /// <summary>
        /// Takes any file: no configured paths are checked, unlike the support library, which
        /// throws when the file lies outside them.
        /// </summary>
        public static Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Net.Uri.Parse("content://" + authority + Root + Uri.EscapeUriString(file.AbsolutePath));
        }

        internal static string GetFilePath(Net.Uri uri)
        {
            string path = uri.Path;
            return path != null && path.StartsWith(Root + "/") ? path.Substring(Root.Length) : null;
        }
    }
}

namespace Android.Support.V4.App
{
    public static class ShareCompat
    {
        public class IntentBuilder : Java.Lang.Object
        {
            private readonly Activity activity;
            private readonly Intent intent = new Intent(Intent.ActionSend);

            private IntentBuilder(Activity activity)
            {
                this.activity = activity;
            }

            public static IntentBuilder From(Activity launchingActivity) => new IntentBuilder(launchingActivity);

            public IntentBuilder SetStream(Net.Uri streamUri)
            {
                intent.PutExtra(Intent.ExtraStream, streamUri);
                return this;
            }

            public IntentBuilder SetType(string mimeType)
            {
                intent.SetType(mimeType);
                return this;
            }

            public void StartChooser()
            {
                activity.StartActivity(new Intent(Intent.ActionChooser).PutExtra("android.intent.extra.INTENT", intent.ToString()));
            }
        }
    }
}
