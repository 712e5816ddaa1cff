using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// ドキュメント詳細画面Content
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceDocumentDetail : ContentBase
    {
        /// <summary>
        /// 参照ドキュメント詳細コンストラクタ
        /// </summary>
        public ReferenceDocumentDetail()
        {
            // XAMLで作ったUIの、初期化処理
            InitializeComponent();
        }
    }
}
