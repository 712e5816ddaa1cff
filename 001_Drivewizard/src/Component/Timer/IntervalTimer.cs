/*
 * Runs a callback over and over on the Xamarin.Forms timer. It does this by re-arming a one-shot
 * timer after each tick rather than letting the platform repeat it. Start arms the first tick, and
 * HandleFunc runs the action and re-arms the timer while the running flag is set. Stop only clears
 * that flag, so the chain ends at the next tick. The pending flag marks an armed tick that has not
 * fired yet, so a Stop followed soon by Start reuses that tick instead of starting a second chain.
 */
using System;
using DriveWizard.Utils;

namespace DriveWizard.Component.Timer
{
    /// <summary>
    /// 実行間隔を管理するクラス
    /// </summary>
    public class IntervalTimer
    {
        static readonly string logTag = typeof(IntervalTimer).Name;

        /// <summary>
        /// 実行関数
        /// </summary>
        private Action Action;

        /// <summary>
        /// 実行間隔(ミリ秒)
        /// </summary>
        private int Interval;

        /// <summary>
        /// タイマーの有効／無効設定
        /// </summary>
        private bool _timerRunning;

        /// <summary>
        /// 予約済みのタイマーが未発火かどうか
        /// </summary>
        private bool _tickPending;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="interval"> 実行間隔 </param>
        /// <param name="act"> 実行関数 </param>
        public IntervalTimer(Action act, int interval)
        {
            LogUtil.d(logTag, "IntervalTimer() Start");
            Action = act;
            Interval = interval;
            _timerRunning = false;
            LogUtil.d(logTag, "IntervalTimer() End");
        }

        /// <summary>
        /// タイマー開始処理
        /// </summary>
        public void Start()
        {
            LogUtil.d(logTag, "Start() Start");
            // If the timer is already running, arming it again would start a second tick chain
            // alongside the first.
            if (_timerRunning)
            {
                return;
            }
            // A tick armed before Stop has not fired yet. Setting the flag lets that tick run the
            // action and re-arm, so no new timer is needed.
            if (_tickPending)
            {
                _timerRunning = true;
                return;
            }
            RegistTimer(HandleFunc);
            LogUtil.d(logTag, "Start() End");
        }

        /// <summary>
        /// タイマー停止処理
        /// </summary>
        public void Stop()
        {
            LogUtil.d(logTag, "Stop() Start");
            _timerRunning = false;
            LogUtil.d(logTag, "Stop() End");
        }

        private bool HandleFunc()
        {
            LogUtil.d(logTag, "HandleFunc() Start");
            // Cleared first, so from here on Start can tell that no armed tick is waiting.
            _tickPending = false;
            if(_timerRunning)
            {
                if (Action != null)
                {
                    Action();
                }
                // Re-armed only after the action returns, so the gap between runs is the interval
                // plus the action's own run time.
                RegistTimer(HandleFunc);
            }
            LogUtil.d(logTag, "HandleFunc() End");
            // Returning false tells Device.StartTimer not to repeat. Repetition comes only from
            // the re-registration above.
            return false;
        }

        /// <summary>
        /// タイマーの保存
        /// </summary>
        /// <param name="callback"> 実行関数 </param>
        private void RegistTimer(Func<bool> callback)
        {
            LogUtil.d(logTag, "RegistTimer() Start");
            _timerRunning = true;

            _tickPending = true;
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(Interval), callback);
            LogUtil.d(logTag, "RegistTimer() End");
        }
    }
}
