/*
 * Builds a search header from a view, a style with a fixed Id, and a view model that forwards
 * search requests and taps to the parent as notifications. On Android the view puts the focus back
 * in the search box on every layout change while the box is empty. The back action depends on
 * IsSearched. The overflow command exists only if Initialize receives a context menu style that
 * has entries. Disposing clears the commands and then calls the base.
 */
using System.Collections.Generic;
using System.Linq;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Header
{
    /// <summary>
    /// SearchBar.xaml のコードビハインド
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchBar : HeaderBase
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SearchBar()
        {
            InitializeComponent();

            // Android時のみの処理
            if (Device.RuntimePlatform == "Android")
            {
                // LayoutChanged can fire many times, so a box the user empties gets the focus
                // again on the next layout pass.
                this.LayoutChanged += (s, e) =>
                {
                    if (string.IsNullOrEmpty(searchBar.Text))
                        searchBar.Focus();
                };
            }
        }
    }

    public class SearchBarStyle : HeaderStyleBase
    {
        public SearchBarStyle()
        {
            Id = "G3601";
        }
    }

    public class SearchBarViewModel : HeaderViewModelBase
    {
        public DelegateCommand<object> SearchCommand { get; set; }
        public DelegateCommand Function1Command { get; set; }
        /// <summary>
        /// A public field that is false by default and is never set inside this class, so the back
        /// action changes only when outside code sets it.
        /// </summary>
        public bool IsSearched = false;

        public new string PlaceholderText { get; set; }

        public SearchBarViewModel()
        {
            PlaceholderText = ResourceUtil.GetString(Strings.search_guide_keyword);
            NavigationIcon = "ic_menu_back.png";

            SearchCommand = new DelegateCommand<object>((p) =>
            {
                SendNotify("Search", p);
            });

            // ナビゲーションをタップした際に実行されるコマンド
            NavigationCommand = new DelegateCommand(() =>
            {
                // After a search, back sends "HomeBack" instead of "Back". For example, IsSearched
                // true yields "HomeBack" and false yields "Back".
                if (IsSearched)
                {
                    SendNotify("HomeBack");
                }
                else
                {
                    // ヘッダを閉じる、または親Viewが処理を行う。
                    SendNotify("Back");
                }
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // The param dictionary must contain the key "ContextMenuStyle", or the indexer throws
            // KeyNotFoundException. A null value, a value of another type, or a style with no
            // items leaves Function1Icon and Function1Command unset.
            if (param["ContextMenuStyle"] is ContextMenuStyleBase cms && cms.Any())
            {
                // ファンクション（コンテキストメニュー）のアイコン設定
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";

                // ファンクションをタップした際に実行されます
                Function1Command = new DelegateCommand(() =>
                {
                    SendNotify("ContextMenuShow");
                });
            }
        }

        /// <summary>
        /// ヘッダ解放処理を行います。
        /// </summary>
        protected override void Disposing()
        {
            SearchCommand = null;
            Function1Command = null;
            // The base disposal runs last, after the commands of this class are cleared.
            base.Disposing();
        }
    }
}
