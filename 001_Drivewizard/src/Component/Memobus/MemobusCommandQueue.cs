/*
 * A FIFO of command records in which Put and Poll lock the queue instance, so several threads can
 * add and take requests; Poll can also put a copy of what it took back at the tail.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.Memobus
{
    public class MemobusCommandQueue : Queue<MemobusCommandInfo>
    {
        private static readonly string Tag = typeof(MemobusCommandQueue).Name;

        public MemobusCommandInfo Poll(bool isRepeat = false)
        {
            MemobusCommandInfo data = null;
            lock (this)
            {
                try
                {
                    if (Count > 0)
                    {
                        data = Dequeue();
                    }
                }
                catch (System.InvalidOperationException)
                {
                }

                if (data != null)
                {
                    // The copy is rebuilt with the four-argument constructor, so the requeued
                    // entry has more-data and sync false and a receive result of 0.
                    if (isRepeat)
                    {
                        //送信待ちコマンドを再度順番待ちに入れる
                        Enqueue(new MemobusCommandInfo(data.GetEvent(), data.GetCommandType(), data.GetAnything(), data.GetCommand()));
                    }
                }
            }

            return data;
        }

        public void Put(MemobusCommandInfo info)
        {
            lock (this)
            {
                if (info != null)
                {
                    Enqueue(info);
                }
            }
        }

        /// <summary>
        /// Removes every entry; targetEvent and targetCommandType do not narrow what is cleared.
        /// </summary>
        public virtual void ClearQueueData(int targetEvent, int targetCommandType)
        {
            lock (this)
            {
                Clear();
            }
        }
    }
}
