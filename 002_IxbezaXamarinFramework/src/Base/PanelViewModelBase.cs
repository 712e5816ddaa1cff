namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// パネルのベースViewModelクラス
    /// </summary>
    public class PanelViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Panelのスタイル情報をリフレッシュする
        /// </summary>
        /// <param name="style"></param>
        public virtual void RefreshPanelStyle(PanelStyleBase style) { }

        /// <summary>
        /// 破棄処理
        /// </summary>
        /// <param name="disposing"></param>
        protected sealed override void Dispose(bool disposing)
        {
            // Because this method is sealed, subclasses put their cleanup in Disposing. It runs
            // only on explicit disposal, before the base class clears the delegates.
            if (disposing)
            {
                Disposing();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// サブクラスの破棄処理を記載する
        /// </summary>
        protected virtual void Disposing()
        {

        }
    }
}
