using System;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using Strings = DriveWizard.Application.ResourceDefine.Strings;
using DriveWizard.Component.Database;

namespace DriveWizard.UI.Dialog
{
	/// <summary>
	/// バージョン情報ダイアログ用ViewModelクラス
	/// </summary>
	public class VersionInformationDialogViewModel : DialogViewModelBase
	{
		/// <summary>
		/// OKボタン押下時のレスポンスKey
		/// </summary>
		public const string ResponseKey_OK = "1";
		
		/// <summary>
		/// バージョン名称表示カラムテキスト
		/// </summary>
		public string VersionText
		{
			get;
			set;
		}

        /// <summary>
        /// 製品バージョンカラムテキスト
        /// </summary>
        public string ProductVersionText
        {
            get;
            set;
        }

		/// <summary>
		/// 著作権情報テキスト
		/// </summary>
		public string CopyrightText
		{
			get;
			set;
		}

		/// <summary>
		/// オープンソースライセンス情報テキスト
		/// </summary>
		public string LicenseText
		{
			get;
			set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public VersionInformationDialogViewModel()
		{
			this.Title = ResourceUtil.GetString(Strings.verinfo_title);
			this.VersionText =
				ResourceUtil.GetString(Strings.verinfo_os)
				+ Environment.NewLine
				+ ResourceUtil.GetString(Strings.verinfo_appliver)
				+ " "
				+ DependencyService.Get<IPreference>().
				GetVersionName();

            // The same hyphen resource serves two roles: it stands in for the product version when
            // there is no area code, and it separates the area code from the version number
            // otherwise.
            string hyphen = ResourceUtil.GetString(Strings.hyphen);

            string cloud2localAreaCode = DbCloud2LocalModelList.GetAreaCode();
		    string cloud2localVersion = DbCloud2LocalModelList.GetVersion().ToString();

		    // A null, empty or whitespace-only area code shows only the title, a line break and
		    // the hyphen, and the version just read is not used. Otherwise area code "X" with
		    // version 3 gives the title, a line break, then "X", the hyphen and "3".
		    if (String.IsNullOrWhiteSpace(cloud2localAreaCode))
		    {
		        this.ProductVersionText = 
		           ResourceUtil.GetString(Strings.product_information_version_title)
                   + Environment.NewLine
                   + hyphen;
		    }
            else
		    {
                this.ProductVersionText =
                   ResourceUtil.GetString(Strings.product_information_version_title)
                   + Environment.NewLine
                   + cloud2localAreaCode
                   + hyphen
                   + cloud2localVersion;

            }

            // This runs after ProductVersionText is set, so debug mode changes only VersionText.
            // For example, version name 1.2 with version code 34 ends the line as "1.2.34
            // [Debug]".
            if (DependencyService.Get<IPreference>().GetDebugModeKey())
			{
				this.VersionText += "." + DependencyService.Get<IPreference>().GetVersionCode() + " [Debug]";
			}
			this.CopyrightText = ResourceUtil.GetString(Strings.verinfo_copyright);
			this.LicenseText = ResourceUtil.GetString(Strings.verinfo_qr);
			NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
			// The constructor sets only the negative button, and pressing it closes the dialog
			// with ResponseKey_OK.
			NegativeCommand = new DelegateCommand(() => { CloseDialog(ResponseKey_OK); });
		}

	}
}
