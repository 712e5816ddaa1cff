/*
 * Forwards locale and location-setting queries to the platform's ILocale implementation, which is
 * fetched from DependencyService on each call.
 */
using DriveWizard.DependencyServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DriveWizard.Utils
{
    internal class LocaleUtil
    {
        public enum SetLocationEnableResult
        {
            Ok,
            Ng
        }

        public static string GetLanguageSetting()
        {
            return DependencyService.Get<ILocale>().GetLanguageSetting();
        }

        public static bool IsLocationSettingEnable()
        {
            return DependencyService.Get<ILocale>().IsLocationSettingEnable();
        }

        public async static Task<SetLocationEnableResult> SetLocationEnable()
        {
            // Ok is the only value this method assigns. It returns Ok once the platform call
            // completes; if that call throws, the exception reaches the caller instead.
            var result = SetLocationEnableResult.Ok;

            await DependencyService.Get<ILocale>().SetLocationEnable();

            return result;
        }
    }
}
