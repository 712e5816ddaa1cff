/*
 * Base for models that report to their view model through an optional NotifyAction callback, which
 * SendNotify calls and explicit disposal clears.
 */
using System;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class ModelBase : IDisposable
    {
        internal Action<string, object> NotifyAction { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelBase()
        {
        }

        /// <summary>
        /// Methodの中でViewModelへ通知を行いたい場合
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="param"></param>
        protected void SendNotify(string notifyType, object param)
        {
            // Without a callback attached, the notification is dropped.
            if (NotifyAction != null)
            {
                NotifyAction(notifyType, param);
            }
        }

        #region Destructor implimentation
        ~ModelBase()
        {
            // The finalizer path only sets IsDisposed and leaves NotifyAction as it is.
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
            catch (Exception)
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
            }
            // Any later call returns at the IsDisposed check.
            IsDisposed = true;
        }
        #endregion
    }
}
