/*
 * Pairs an int result, starting at 0, with a writable flag, starting at false, and only stores and
 * returns them.
 */
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus.Command;

namespace DriveWizard.Component.Memobus.Data
{
    public class WritableData
    {
        private int Result;

        private bool Writable;

        public void SetResult(int result)
        {
            Result = result;
        }

        public int GetResult()
        {
            return Result;
        }

        public void SetWritable(bool writable)
        {
            Writable = writable;
        }

        public bool IsWritable()
        {
            return Writable;
        }

        public WritableData()
        {
        }
    }
}
