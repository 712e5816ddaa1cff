/*
 * Supplies string resources and bundled asset text to shared code through the IResource dependency
 * service, which the assembly attribute below registers. A string lookup turns a resource name
 * into an id in the app package at call time. The dummy loaders build a relative asset path and
 * read the whole asset through one helper. The load and reload methods have empty bodies, so no
 * call has to come before a lookup.
 */
using System.IO;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Resource_Android))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// プラットフォーム固有リソース情報アクセス(Android用)
    /// </summary>
    public partial class Resource_Android : IResource
    {
        /// <summary>
        /// 稼動ファイルをロードしてResourceクラスを作成
        /// Androidのリソースはアプリに組み込まれているため、読み込むファイルはない
        /// </summary>
        public void LoadResource()
        {

        }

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
            // The package name limits GetIdentifier to this app's own resources rather than the
            // framework's.
            string packageName = Android.App.Application.Context.PackageName;

            // GetIdentifier returns 0 when no string resource has this name, and GetString(0) then
            // throws Resources.NotFoundException instead of returning null or an empty string.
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
            // The name is passed through unchanged, so it must match the declared resource name
            // exactly; a resource declared as app_name is fetched with "app_name".
            return getStringResourceByName(nameStringResource);
        }

        /// <summary>
        /// モデルリストのダミーファイル取得する
        /// （assets/dummy/modelList.xml）
        /// </summary>
        /// <returns>モデルリスト文字列</returns>
        public string LoadDummyModelList()
        {
            return LoadDummyAsset(Path.Combine("dummy", "modelList.xml"));
        }

        /// <summary>
        /// トラブルシュート関連のダミーファイル取得する
        /// （assets/dummy/[機種]/[種別]_[言語].xml）
        /// </summary>
        /// <param name="model">機種</param>
        /// <param name="type">種別(alarm/state/monitor/param)</param>
        /// <param name="lang">言語</param>
        /// <returns>トラブルシュート関連ファイル文字列</returns>
        private string LoadDummyTroubleshoot(string model, string type, string lang)
        {
            // Example: model "A", type "alarm" and lang "ja" give dummy/A/alarm_ja.xml. A null
            // lang is concatenated as empty, giving alarm_.xml, while a null model makes
            // Path.Combine throw.
            return LoadDummyAsset(Path.Combine("dummy", model, type + "_" + lang + ".xml"));
        }

        /// <summary>
        /// assetのファイルを文字列で取得する
        /// </summary>
        /// <param name="filePath">assetのパス</param>
        /// <returns>ファイル文字列</returns>
        private string LoadDummyAsset(string filePath)
        {
            // AssetManager.Open throws when no asset exists at the path, and nothing here catches
            // it, so the exception reaches the caller.
            AssetManager ass = Android.App.Application.Context.Assets;
            using (var sr = new StreamReader(ass.Open(filePath)))
            {
                // The using block disposes the asset stream after the full text has been read.
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// アラームのダミーファイル取得する
        /// </summary>
        /// <param name="model">機種</param>
        /// <returns>トラブルシュート関連ファイル文字列</returns>
        public string LoadDummyAlarm(string model, string lang)
        {
            // The four public dummy loaders differ only in the fixed type segment they pass to
            // LoadDummyTroubleshoot.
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
