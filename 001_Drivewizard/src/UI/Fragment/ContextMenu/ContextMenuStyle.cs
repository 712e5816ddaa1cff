using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.ContextMenu
{
    /// <summary>
    /// コンテキストメニュースタイル
    /// </summary>
    public class ContextMenuStyle : ContextMenuStyleBase
    {
        #region ===コンストラクタ===
        /// <summary>
        /// コンストラクタ初期化
        /// </summary>
        public ContextMenuStyle() : base()
        {
            
        }
        #endregion
    }
}
