/*
 * Static build settings: a debug switch plus version and revision strings, all writable at run
 * time.
 */
namespace DriveWizard.Application
{
    public class BuildConfig
    {
        // FireBase等の関係で正式リリースの場合はfalseにする
        // Debug版の切り替え
        public static bool DEBUG = false;

        public static string AppVersion = "1.0.0.0";

        public static string LocalRevision = "13231";
    }
}
