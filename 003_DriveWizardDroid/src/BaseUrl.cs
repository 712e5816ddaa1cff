using System;
using System.IO;
using System.Xml.Linq;
using Android.Content.Res;
using DriveWizard.DependencyServices;
using Java.Util;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.BaseUrl))]
namespace DriveWizard.Droid
{
	/// <summary>
	/// ベースURL
	/// </summary>
	public class BaseUrl : IWebBaseUrl
	{
		#region const

		#endregion

		#region field

		#endregion

		#region propertie

		#endregion

		#region constructor

		#endregion

		#region method

		/// <summary>
		/// リソースベースURL取得処理
		/// （以下のパスの配下を返却する）
		/// ・assets/[country_code].lproj
		/// </summary>
		/// <returns>リソースベースURL</returns>
		public string GetResourcesUrl()
		{
			return string.Format("file:///android_asset/" + this.getCurrentLocaleFolder()+ "/");
		}

		/// <summary>
		/// チュートリアルベースURL取得処理
		/// （以下のパスの配下を返却する）
		/// ・assets/[country_code].lproj/tutorial
		/// </summary>
		/// <returns>チュートリアルベースURL</returns>
		public string GetTutorialUrl()
		{
			return string.Format("file:///android_asset/" + this.getCurrentLocaleFolder() + "/tutorial/");
		}

		/// <summary>
		/// Htmlベースファイルパスの取得
		/// （以下のパスの配下を返却する）
		/// ・assets/[country_code].lproj/html
		/// </summary>
		/// <returns>HTMLベースパス</returns>
		public string GetHtmlUrl()
		{
			return string.Format("file:///android_asset/" + this.getCurrentLocaleFolder() + "/html/");
		}

		/// <summary>
		/// ウィザードベースURL取得処理
		/// （以下のパスの配下を返却する）
		/// ・assets/en.lproj/setupfiles/[型式]/setup/setupfiles/[ロケール(2桁)]
		/// </summary>
		/// <param name="inverterId">型式</param>
		/// <param name="nowLang">ロケール(2桁)</param>
		/// <returns>ウィザードベースパスパス</returns>
		public string GetSetupWizardUrl(string inverterId, string nowLang)
		{
			string setupWizardUrl = string.Empty;
			// The URL is built only when setup_wizard.html is listed in the language folder;
			// otherwise the caller gets an empty string.
			if (this.IsExistSetupFile(inverterId, nowLang))
			{
				setupWizardUrl = string.Format("file:///android_asset/" + this.getEnLocaleFolder() + "/setupfiles/" + inverterId + "/setup/setupfiles/" + nowLang + "/");
			}
			return setupWizardUrl;
		}

		/// <summary>
		/// 設定ウィザードxmlファイルの取得
		/// </summary>
		/// <param name="inverterId">型式</param>
		/// <returns>設定ウィザードxml文字列</returns>
		public string GetSetupWizardXml(string inverterId)
		{
			AssetManager assetMng = MainActivity.Instance.Resources.Assets;
			string xmlStr = string.Empty;
			string fileName = "setup.xml";
			string filePath = Path.Combine(this.getEnLocaleFolder(), "setupfiles", inverterId, "setup", fileName);
			try
			{
				using (Stream stream = assetMng.Open(filePath))
				{
					// Parsing with XDocument and calling ToString returns the XML reformatted
					// rather than as raw file text; a missing file or malformed XML ends in the
					// catch, and the result is an empty string.
					xmlStr = XDocument.Load(stream).ToString();
					return xmlStr;
				}
			}
			catch (Exception ex)
			{
			}
			return xmlStr;
		}

		/// <summary>
		/// ローカルデータフォルダの存在チェック
		/// </summary>
		/// <param name="inverterId">型式</param>
		/// <param name="nowLang">ロケール情報(2桁)</param>
		/// <returns>判定結果</returns>
		private bool IsExistSetupFile(string inverterId, string nowLang)
		{
			bool isExist = false; ;
			string fileName = "setup_wizard.html";

			AssetManager assetMng = MainActivity.Instance.Resources.Assets;
			try
			{
				string filePath = Path.Combine(this.getEnLocaleFolder(), "setupfiles", inverterId, "setup", "setupfiles", nowLang);
				// AssetManager.List returns names directly in the folder, so only an exact match
				// on "setup_wizard.html" counts.
				foreach(string file in assetMng.List(filePath))
				{
					if (fileName.Equals(file))
					{
						isExist = true;
						break;
					}
				}
			}			
			catch (Exception ex)
			{
			}
			return isExist;
		}

		/// <summary>
		/// ダウンロード画像データパスの取得
		/// </summary>
		/// <param name="inverterId">型式</param>
		/// <returns>ダウンロード画像データパス</returns>
		public string GetDownloadImageDataPath(string inverterId)
		{
			// Points into the app's personal data folder, under Troubleshoot/img/<model id>/.
			// Unlike the asset URLs, this path is not checked for existence.
			return "file://" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Troubleshoot/img/" + inverterId + "/";
		}

		/// <summary>
		/// 開いているロケール情報
		/// </summary>
		/// <returns>ロケール情報</returns>
		private string getCurrentLocaleFolder()
		{
			// Only the language code is compared, so a Japanese locale with any country still maps
			// to ja.
			string currentLocale = Java.Util.Locale.Default.Language == "ja" ? "ja" : "en";
			return currentLocale + ".lproj";
		}

		/// <summary>
		/// 開いているロケール情報(英語)
		/// </summary>
		/// <returns>ロケール情報(英語)</returns>
		private string getEnLocaleFolder()
		{
			string currentLocale = "en";
			return currentLocale + ".lproj";
		}
		#endregion
	}
}
