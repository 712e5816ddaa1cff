// Stands for android.os (Mono.Android): Build.VERSION (the stand-in plays Android 9, API 28), Environment
// (external storage = sdcard/ in the app folder) and ParcelFileDescriptor.
using System.IO;
using Android.Host;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        P = 28,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string path = Path.Combine(AndroidHost.AppDataFolder, "sdcard");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal ParcelFileDescriptor(Java.IO.FileDescriptor fileDescriptor)
        {
            FileDescriptor = fileDescriptor;
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        /// <summary>
        /// Does nothing here; Android closes the underlying file descriptor.
        /// </summary>
        public void Close()
        {
        }
    }
}
