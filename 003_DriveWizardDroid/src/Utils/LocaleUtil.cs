/*
 * Answers the shared code's questions about language and location on Android. The device's default
 * Java locale gives the culture and the string resource folder. The system LocationManager gives
 * the location state, and the system location settings screen is opened through
 * MainActivity.Instance, which must already exist.
 */
using System.Globalization;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using Android.Provider;
using DriveWizard.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.LocaleUtil))]
namespace DriveWizard.Droid.Utils
{
    /// <summary>
    /// 言語・位置情報設定(Android用)
    /// </summary>
    class LocaleUtil : ILocale
    {
        /// <summary>
        /// 日本語の文字列フォルダ
        /// </summary>
        private const string StringFolderJapanese = "jpn";

        /// <summary>
        /// 英語の文字列フォルダ(日本語以外)
        /// </summary>
        private const string StringFolderEnglish = "eng";

        /// <summary>
        /// 端末のカルチャ
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            // The locale's BCP 47 tag, for example "ja-JP", becomes the .NET culture.
            return new CultureInfo(Java.Util.Locale.Default.ToLanguageTag());
        }

        /// <summary>
        /// 文字列リソースのフォルダ名(Resources/[フォルダ]/strings.xml)
        /// 日本語の端末はjpn、それ以外はeng
        /// </summary>
        public string GetCurrentStringFolder()
        {
            // Compares the three-letter ISO language code: "jpn" gives "jpn", while "eng", "fra"
            // or any other code gives "eng".
            return StringFolderJapanese.Equals(GetLanguageSetting()) ? StringFolderJapanese : StringFolderEnglish;
        }

        /// <summary>
        /// 端末の言語(ISO 639-2、例:eng、jpn)
        /// </summary>
        public string GetLanguageSetting()
        {
            return Java.Util.Locale.Default.ISO3Language;
        }

        /// <summary>
        /// 位置情報が有効か
        /// </summary>
        public bool IsLocationSettingEnable()
        {
            LocationManager manager = (LocationManager)MainActivity.Instance.GetSystemService(Context.LocationService);
            // Location counts as enabled if either the GPS or the network provider is on.
            return manager.IsProviderEnabled(LocationManager.GpsProvider) || manager.IsProviderEnabled(LocationManager.NetworkProvider);
        }

        /// <summary>
        /// 位置情報の設定画面を開く
        /// </summary>
        public Task SetLocationEnable()
        {
            Intent intent = new Intent(Settings.ActionLocationSourceSettings);
            intent.SetFlags(ActivityFlags.NewTask);
            MainActivity.Instance.StartActivity(intent);
            // The task is already complete once the settings screen is started; it does not wait
            // for the user to come back.
            return Task.CompletedTask;
        }
    }
}
