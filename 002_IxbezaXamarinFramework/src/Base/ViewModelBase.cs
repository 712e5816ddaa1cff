/*
 * Base view model with two outgoing callbacks. NotifyAction is called by SendNotify, and
 * MainPageViewModelBase wires it for headers, contents, footers, panels and flick menus.
 * NotifyToMainViewModelAction is called by SendNotifyToMainViewModel and is wired for dialogs.
 * With a callback unset, sending does nothing. Dispose, Destroy and the finalizer all go through
 * Dispose(bool), which clears both callbacks on explicit disposal and does its work only once.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;

namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// ViewModelのベースクラス
    /// </summary>
    public class ViewModelBase : BindableBase, IDisposable
    {
        /// <summary>
        /// Methodの中でViewModelへ通知を行いたい場合
        /// </summary>
        public Action<string, object> NotifyAction;

        /// <summary>
        /// MainPageViewModelBase sets this for dialog view models so their notifications reach its
        /// dispatcher.
        /// </summary>
        public Action<string, object> NotifyToMainViewModelAction { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ViewModelBase()
        {
        }

        /// <summary>
        /// パラメータ初期化処理
        /// </summary>
        /// <param name="param"></param>
        public virtual void Initialize(Dictionary<string, object> param)
        {

        }

        /// <summary>
        /// 画面ロード終了時の処理
        /// </summary>
        public virtual void OnLoaded()
        {
        }

        /// <summary>
        /// Methodの中でViewModelへ通知を行いたい場合
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="param"></param>
        protected void SendNotify(string notifyType, object param = null)
        {
            if (NotifyAction != null)
            {
                NotifyAction(notifyType, param);
            }
        }

        /// <summary>
        /// MainViewModelからのメッセージ受信
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="message"></param>
        public virtual void ReceiveNotify(string notifyType, object message)
        {
            
        }

        /// <summary>
        /// Modelからのメッセージ受信
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="message"></param>
        protected virtual void ReceiveNotifyFromModel(string notifyType, object message)
        {
            
        }

        private void ReceiveNotifyFromModelAction(string notifyType, object param)
        {
            ReceiveNotifyFromModel(notifyType, param);
        }


        /// <summary>
        /// MainViewModelへメッセージ送信する
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="param"></param>
        public void SendNotifyToMainViewModel(string notifyType, object param)
        {
            if (NotifyToMainViewModelAction != null)
            {
                NotifyToMainViewModelAction(notifyType, param);
            }
        }

        #region Destructor implimentation
        ~ViewModelBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose処理済みかどうか
        /// </summary>
        public bool IsDisposed { get; protected set; } = false;

        /// <summary>
        /// リソースの使用終了後、明示的に開放するときに呼び出す
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);
                // If Dispose(bool) throws, the exception is swallowed and SuppressFinalize is
                // skipped, so the finalizer still runs later.
                GC.SuppressFinalize(this);// このオブジェクトのデストラクタ呼び出しを不要とする
            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// リソースの使用終了後、明示的に開放するときに呼び出す
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // dispose済みならば何もしない
            if (IsDisposed) return;

            if (disposing)
            {
                NotifyAction = null;
                NotifyToMainViewModelAction = null;
            }
            // Any later call, whether from Dispose, Destroy or the finalizer, returns at the
            // IsDisposed check.
            IsDisposed = true;
        }
        #endregion

        /// <summary>
        /// 破棄処理
        /// </summary>
        public virtual void Destroy()
        {
            // Destroy disposes, so calling it after Dispose does nothing more.
            Dispose();
        }
    }
}
