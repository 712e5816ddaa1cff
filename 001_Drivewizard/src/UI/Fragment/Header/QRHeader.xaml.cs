/*
 * Defines a QR scan header made of the XAML view, a style object with a fixed Id, and a view
 * model. The view model's commands do no work themselves: each tap becomes a named notification
 * sent through SendNotify for the parent view to handle. The back icon sends "Back" and the
 * overflow icon sends "ContextMenuShow". Disposing clears the overflow command.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Header
{
    /// <summary>
    /// ヘッダ QRHeader
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRHeader : HeaderBase
    {
        /// <summary>
        /// Xamarin.Formsにて使用するための引数なしコンストラクタです。
        /// </summary>
        public QRHeader()
        {
            // InitializeComponent loads the compiled XAML and must run before any element declared
            // in it is used.
            InitializeComponent();
        }
    }

    public class QRHeaderStyle : HeaderStyleBase
    {
        public QRHeaderStyle()
        {
            // The Id is a fixed string that tells this style apart from the other header styles.
            Id = "H2102";
        }
    }

    /// <summary>
    /// QRスキャン用ヘッダ
    /// </summary>
    public class QRHeaderViewModel : HeaderViewModelBase
    {
        public DelegateCommand Function1Command { get; set; }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public QRHeaderViewModel()
        {
            NavigationIcon = "ic_menu_back.png";
            Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";

            // ナビゲーションをタップした際に実行されるコマンド
            NavigationCommand = new DelegateCommand(() =>
            {
                // ヘッダを閉じる、または親Viewが処理を行う。
                SendNotify("Back");
            });

            // ファンクションをタップした際に実行されます
            Function1Command = new DelegateCommand(() =>
            {
                SendNotify("ContextMenuShow");
            });
        }

        /// <summary>
        /// ヘッダ解放処理を行います
        /// </summary>
        protected override void Disposing()
        {
            // Only the command added by this class is cleared here; NavigationCommand is not
            // touched and base.Disposing is not called.
            Function1Command = null;
        }
    }
}
