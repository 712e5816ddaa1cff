using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    /// <summary>
    /// バックアップパラメータ選択画面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupParameterDetail : ContentBase
    {
        #region [Public Constract]
        /// <summary>
        ///  バックアップパラメータ選択画面コンストラクタ
        /// </summary>
        public BackupParameterDetail() : base()
        {
            // Loads the compiled XAML; it must run before any named element or binding on this
            // view is used.
            this.InitializeComponent();
        }
        #endregion
    }
}
