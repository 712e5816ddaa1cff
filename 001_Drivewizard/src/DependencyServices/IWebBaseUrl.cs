/*
 * Declares where local pages and files are found: the tutorial and HTML URLs, and per-inverter
 * setup wizard URL (taking a language), setup wizard XML and image download path.
 */
namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// ローカルHTML・設定ファイルのベースURL(プラットフォーム実装)
    /// </summary>
    public interface IWebBaseUrl
    {
        string GetTutorialUrl();
        string GetHtmlUrl();
        string GetSetupWizardUrl(string inverterId, string nowLang);
        string GetSetupWizardXml(string inverterId);
        string GetDownloadImageDataPath(string inverterId);
    }
}
