// Stand-in for the Android ticker (Choreographer frames) that drives Xamarin.Forms animations:
// a frame every 16 ms on the main loop while animations run.
using System;
using System.Diagnostics;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    internal sealed class LoopTicker : Ticker
    {
        private readonly MainLoop mLoop;
        private readonly Stopwatch mSinceLast = new Stopwatch();
        private Timer mTimer;
        private int mFramePending;

        public LoopTicker(MainLoop loop)
        {
            mLoop = loop;
        }

        protected override void EnableTimer()
        {
            mSinceLast.Restart();
            mTimer = mTimer ?? new Timer(_ => Frame(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            mTimer?.Dispose();
            mTimer = null;
        }

        private void Frame()
        {
            // One frame at a time in the queue, as a slow main loop skips frames.
            if (Interlocked.Exchange(ref mFramePending, 1) == 1) return;
            mLoop.Post(() =>
            {
                mFramePending = 0;
                if (mTimer == null) return;
                var step = mSinceLast.ElapsedMilliseconds;
                mSinceLast.Restart();
                SendSignals(step);
            });
        }
    }
}
