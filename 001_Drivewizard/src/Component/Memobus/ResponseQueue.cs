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
        private CountdownEvent mCdE;

        /// <summary>コンストラクタ</summary>
        public ResponseQueue()
        {
            mCdE = new CountdownEvent(1);
            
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
                // Reset before waiting, so a signal from an earlier Put does not release this
                // wait. If a frame is already queued, Poll still waits for the next signal or the
                // full timeout.
                mCdE.Reset();
                // 通信Queueが空の場合 DATA_EXISTはOFFなのでWAITする
                mCdE.Wait(ReceiveTimeoutMs);
            }

            try
            {
                // Returns null both on timeout and when a Cancel woke the wait with nothing
                // queued.
                if (Count > 0)
                {
                    data = Dequeue();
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
            if (receiveData != null)
            {
                Enqueue(receiveData);
            }

            // Signal only while the count is above zero, because signalling a CountdownEvent
            // already at zero throws.
            if (0 < mCdE.CurrentCount)
            {
                mCdE.Signal();
            }
        }

        /// <summary>
        /// キャンセル実行します
        /// </summary>
        internal void Cancel()
        {
            // Wakes a waiting Poll without adding data, so it returns null at once.
            if (0 < mCdE.CurrentCount)
            {
                mCdE.Signal();
            }
        }
    }
}
