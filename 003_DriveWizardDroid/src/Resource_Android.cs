using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views.InputMethods;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.DependencyServices;

namespace DriveWizard.Droid
{
    /// <summary>
    /// プラットフォーム固有リソース情報アクセス(Android用)
    /// </summary>
    public partial class Resource_Android : IResource
    {
        /// <summary>
        /// プラットフォーム個有のリソースを再読み込みする
        /// </summary>
        public void ReloadResource()
        {

        }

        /// <summary>
        /// プラットフォーム個有のリソースを再読み込みする
        /// </summary>
        /// <param name="nameLocale">カルチャ名</param>
        public void ReloadResource(string nameLocale)
        {

        }

        /// <summary>
        /// 文字列リソースの取得
        /// </summary>
        /// <returns>文字列リソース</returns>
        /// <param name="aString">取得したい文字列の識別子</param>
        private string getStringResourceByName(string aString)
        {
            string packageName = Android.App.Application.Context.PackageName;

            int resourceID = Android.App.Application.Context.Resources.GetIdentifier(aString,"string", packageName);
            
            return Android.App.Application.Context.GetString(resourceID);
        }

        /// <summary>
        /// 文字列リソースを返す
        /// </summary>
        /// <param name="nameStringResource">取得したいリソースの識別子</param>
        /// <returns>取得したいリソース文字列</returns>
        public string GetStringResource(string nameStringResource)
        {
            return getStringResourceByName(nameStringResource);
        }

        /// <summary>
        /// アラームのダミーファイル取得する
        /// </summary>
        /// <param name="model">機種</param>
        /// <returns>トラブルシュート関連ファイル文字列</returns>
        public string LoadDummyAlarm(string model, string lang)
        {
            return LoadDummyTroubleshoot(model, "alarm", lang);
        }

        /// <summary>
        /// ステータスのダミーファイル取得する
        /// </summary>
        /// <param name="model">機種</param>
        /// <returns>トラブルシュート関連ファイル文字列</returns>
        public string LoadDummyState(string model, string lang)
        {
            return LoadDummyTroubleshoot(model, "state", lang);
        }

        /// <summary>
        /// モニタのダミーファイル取得する
        /// </summary>
        /// <param name="model">機種</param>
        /// <returns>トラブルシュート関連ファイル文字列</returns>
        public string LoadDummyMonitor(string model, string lang)
        {
            return LoadDummyTroubleshoot(model, "monitor", lang);
        }

        /// <summary>
        /// パラメータのダミーファイル取得する
        /// </summary>
        /// <param name="model">機種</param>
        /// <returns>トラブルシュート関連ファイル文字列</returns>
        public string LoadDummyParam(string model, string lang)
        {
            return LoadDummyTroubleshoot(model, "param", lang);
        }
    }
}
