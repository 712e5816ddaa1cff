// Stands for android.provider (Mono.Android): OpenableColumns (bound both as a class and as the interface
// IOpenableColumns, which holds the same constants; a class here) and the Settings action 003 opens.
namespace Android.Provider
{
    public static class IOpenableColumns
    {
        public const string DisplayName = OpenableColumns.DisplayName;
    }

    public static class OpenableColumns
    {
        public const string DisplayName = "_display_name";
    }

    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}
