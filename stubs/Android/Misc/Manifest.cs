// Stands for Android.Manifest.Permission names and the Android.Resource class (Mono.Android), which 003 names
// in a `using static`; of its ids 003 reads one theme attribute.
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public sealed class Resource
    {
        /// <summary>Ids of the platform's theme attributes that 003 passes as a default style.</summary>
        public static class Attribute
        {
            public const int ProgressBarStyleHorizontal = 0x01010078;
        }
    }
}
