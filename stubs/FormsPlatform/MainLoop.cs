// Stand-in for the Android UI thread and its Looper: one main thread whose queue of work items and
// delayed items runs only while that thread pumps it (Run / RunUntil / RunPending).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms.Platform.Headless
{
    /// <summary>
    /// The main-thread dispatcher. The thread that calls <see cref="FormsPlatform.Init"/> becomes the
    /// main thread; work posted from any thread (BeginInvokeOnMainThread, await continuations of code
    /// that started on the main thread, timers) runs on it, in order, while it pumps. An exception thrown by
    /// an item (async void included) ends the pumping call with that exception, where a phone would crash.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        private readonly object mLock = new object();
        private readonly Queue<Action> mQueue = new Queue<Action>();
        private readonly List<(long due, long seq, Action action)> mDelayed = new List<(long, long, Action)>();
        private readonly Stopwatch mClock = Stopwatch.StartNew();
        private long mSeq;
        private bool mQuit;

        public int MainThreadId { get; private set; }

        public bool IsMainThread => Thread.CurrentThread.ManagedThreadId == MainThreadId;

        /// <summary>Makes the calling thread the main thread and installs this context on it.</summary>
        public void BindToCurrentThread()
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            SetSynchronizationContext(this);
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
                if (error != null) throw new AggregateException(error);
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Post(Action action)
        {
            lock (mLock)
            {
                mQueue.Enqueue(action);
                Monitor.PulseAll(mLock);
            }
        }

        /// <summary>Drops the work not run yet (a new process's main thread starts with an empty queue).</summary>
        public void Clear()
        {
            lock (mLock)
            {
                mQueue.Clear();
                mDelayed.Clear();
            }
        }

        /// <summary>Runs <paramref name="action"/> on the main thread once <paramref name="delay"/> has passed.</summary>
        public void PostDelayed(TimeSpan delay, Action action)
        {
            lock (mLock)
            {
                mDelayed.Add((mClock.ElapsedMilliseconds + (long)Math.Max(0, delay.TotalMilliseconds), mSeq++, action));
                Monitor.PulseAll(mLock);
            }
        }

        /// <summary>Runs every item that is due now (items they post are run too). Returns how many ran.</summary>
        public int RunPending()
        {
            CheckThread();
            int count = 0;
            Action next;
            while ((next = Take(0)) != null)
            {
                Execute(next);
                count++;
            }
            return count;
        }

        /// <summary>Pumps until <paramref name="condition"/> holds (checked after each item) or the timeout passes.</summary>
        /// <returns>Whether the condition held.</returns>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            CheckThread();
            var end = mClock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
            while (!condition())
            {
                var left = end - mClock.ElapsedMilliseconds;
                if (left <= 0) return condition();
                var next = Take(Math.Min(left, 50));
                if (next != null) Execute(next);
            }
            return true;
        }

        /// <summary>Pumps until <see cref="Quit"/> is called (QuitApplication calls it).</summary>
        public void Run()
        {
            CheckThread();
            lock (mLock) mQuit = false;
            while (true)
            {
                lock (mLock) if (mQuit) return;
                var next = Take(50);
                if (next != null) Execute(next);
            }
        }

        public void Quit()
        {
            lock (mLock)
            {
                mQuit = true;
                Monitor.PulseAll(mLock);
            }
        }

        private Action Take(long waitMs)
        {
            lock (mLock)
            {
                while (true)
                {
                    var now = mClock.ElapsedMilliseconds;
                    int dueIndex = -1;
                    long nextDue = long.MaxValue;
                    for (int i = 0; i < mDelayed.Count; i++)
                    {
                        var item = mDelayed[i];
                        if (item.due <= now && (dueIndex < 0 || (item.due, item.seq).CompareTo((mDelayed[dueIndex].due, mDelayed[dueIndex].seq)) < 0)) dueIndex = i;
                        nextDue = Math.Min(nextDue, item.due);
                    }
                    if (dueIndex >= 0)
                    {
                        // A delayed item that is due queues up behind the items already posted.
                        mQueue.Enqueue(mDelayed[dueIndex].action);
                        mDelayed.RemoveAt(dueIndex);
                        continue;
                    }
                    if (mQueue.Count > 0) return mQueue.Dequeue();
                    if (mQuit || waitMs <= 0) return null;
                    var wait = Math.Min(waitMs, nextDue == long.MaxValue ? waitMs : nextDue - now);
                    Monitor.Wait(mLock, TimeSpan.FromMilliseconds(Math.Max(1, wait)));
                    waitMs -= Math.Max(1, wait);
                }
            }
        }

        private void Execute(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        private void CheckThread()
        {
            if (!IsMainThread)
                throw new InvalidOperationException("The main loop can only be pumped on the main thread (the thread that called FormsPlatform.Init).");
        }
    }
}
