using DriveWizard.Application;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Threading;

namespace DriveWizard.Component.Memobus
{
    /// <summary>
    /// Receive queue for raw reply frames. Poll blocks until Put or Cancel signals, or until the
    /// timeout passes.
    /// </summary>
    public class ResponseQueue : Queue<byte[]>
    {
        private static readonly string Tag = typeof(ResponseQueue).Name;
        public Int32 ReceiveTimeoutMs = 7000;

        /// <summary>信号材料</summary>
        private CountdownEvent mCountdownEvent;

        /// <summary>Guards the queue and the signal state</summary>
        private readonly object mSync = new object();

        /// <summary>コンストラクタ</summary>
        public ResponseQueue()
        {
            mCountdownEvent = new CountdownEvent(1);
            
        }

        /// <summary>先頭を取り出し返す</summary>
        /// <returns>先頭データ
        /// <p>要素がなければnullを返します</p>
        /// </returns>
        public byte[] Poll()
        {
            // The wait is 7000 ms normally and 500 ms while a flash write is in progress, so each
            // reply in a write sequence times out quickly.
            if (ApplicationInformation.GetInstance().GetFlashWriteState() == ApplicationEnum.FlashWriteStatus.IDLE)
            {
                ReceiveTimeoutMs = 7000;
            }
            else
            {
                ReceiveTimeoutMs = 500;
            }
            byte[] data = null;
            // 通信Queueが空かチェック
            lock (this)
            {
                // The signal stays set while frames are queued or a Cancel is pending, so an
                // earlier Put or Cancel releases this wait at once.
                // 通信Queueが空の場合 DATA_EXISTはOFFなのでWAITする
                mCountdownEvent.Wait(ReceiveTimeoutMs);
            }

            try
            {
                // Returns null both on timeout and when a Cancel woke the wait with nothing
                // queued.
                lock (mSync)
                {
                    if (Count > 0)
                    {
                        data = Dequeue();
                    }
                    if (Count == 0)
                    {
                        mCountdownEvent.Reset();
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                LogUtil.d(Tag, e.GetType().Name);
            }
            catch (Exception e)
            {
                LogUtil.d(Tag, e.GetType().Name);
            }

            return data;
        }

        internal void Put(byte[] receiveData)
        {
            lock (mSync)
            {
                if (receiveData != null)
                {
                    Enqueue(receiveData);
                }

                // Signal only while the count is above zero, because signalling a CountdownEvent
                // already at zero throws.
                if (0 < mCountdownEvent.CurrentCount)
                {
                    mCountdownEvent.Signal();
                }
            }
        }

        /// <summary>
        /// Drops queued frames and a pending signal, so a new session starts without a stale reply
        /// or Cancel.
        /// </summary>
        internal void Reset()
        {
            lock (mSync)
            {
                Clear();
                mCountdownEvent.Reset();
            }
        }

        /// <summary>
        /// キャンセル実行します
        /// </summary>
        internal void Cancel()
        {
            // Wakes a waiting Poll without adding data, so it returns null at once.
            lock (mSync)
            {
                if (0 < mCountdownEvent.CurrentCount)
                {
                    mCountdownEvent.Signal();
                }
            }
        }
    }
}
