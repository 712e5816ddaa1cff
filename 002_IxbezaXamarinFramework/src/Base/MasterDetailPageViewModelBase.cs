namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// MasterDetailPageのベースViewModelクラス
    /// </summary>
    public class MasterDetailPageViewModelBase : ViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MasterDetailPageViewModelBase() {
        }
    }
}
