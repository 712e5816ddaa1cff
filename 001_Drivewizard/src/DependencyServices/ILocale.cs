/*
 * Declares locale queries for the culture, the string folder and the language setting, plus
 * location-setting checks; only SetLocationEnable is asynchronous.
 */
using System.Globalization;
using System.Threading.Tasks;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// 言語・位置情報設定(プラットフォーム実装)
    /// </summary>
    public interface ILocale
    {
        CultureInfo GetCurrentCultureInfo();
        string GetCurrentStringFolder();
        string GetLanguageSetting();
        bool IsLocationSettingEnable();
        Task SetLocationEnable();
    }
}
