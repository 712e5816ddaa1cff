/*
 * A content view for the main page's panel. Its Dispose runs the subclass Disposing hook, then
 * disposes the bound PanelViewModelBase if the binding context is one.
 */
using System;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{

    /// <summary>
    /// PanelBaseクラス
    /// </summary>
    public class PanelBase : ContentView, IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PanelBase()
        {
            
        }

        /// <summary>
        /// Panelに紐づくViewModelを取得する
        /// </summary>
        /// <returns></returns>
        public PanelViewModelBase GetViewModel() {
            // Returns null when the binding context is not a PanelViewModelBase.
            return BindingContext as PanelViewModelBase;
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Dispose()
        {
            Disposing();
            (BindingContext as PanelViewModelBase)?.Dispose();
        }

        protected virtual void Disposing()
        {
        }
    }
}
